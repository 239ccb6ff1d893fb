namespace DRAREREX.Intellect.Auto.Models
{
    public enum EventType
    {
        //
        // Сводка:
        //     Обобщенная тревога "Беспокойство".
        uneasy = 0,
        /// <summary>
        /// Values 4 to 10 share names and numbers with TypeViolation. Below 4 they differ:
        /// AverageSpeed is 1 here and 0 there.
        /// </summary>
        AverageSpeed = 1,
        //
        // Сводка:
        //     Найдены в БД интегрированной системы.
        found_in_external_database = 2,
        //
        // Сводка:
        //     Пометил оператор как тревогу.
        marked_by_operator_as_alarming = 3,
        //
        // Сводка:
        //     Красный свет.
        RedLight = 4,
        //
        // Сводка:
        //     Выезд на встречную полосу
        ExitIntoOncomingLane = 5,
        //
        // Сводка:
        //     Отрыв от стоп-линии
        DepartureForStopLine = 6,
        //
        // Сводка:
        //     Остановка на пешеходном переходе
        StopOnPedestrianCrossing = 7,
        //
        // Сводка:
        //     Движение на запрещающий сигнал светофора
        DrivingOnForbiddingTrafficLight = 8,
        //
        // Сводка:
        //     Нарушение правил парковки
        ParkingViolation = 9,
        //
        // Сводка:
        //     Нарушение дорожной разметки
        MarkupViolation = 10
    }

    /// <summary>
    /// Unset is 0 and so the default value. Numbers don't follow declaration order: AfterCamera is
    /// 1, BeforeCamera 2.
    /// </summary>
    public enum DirectMove
    {
        //
        // Сводка:
        //     Около камеры до.
        BeforeCamera = 2,
        //
        // Сводка:
        //     Около камеры после.
        AfterCamera = 1,
        //
        // Сводка:
        //     Проехал вправо.
        Right = 3,
        //
        // Сводка:
        //     Проехал влево.
        Left = 4,        
        //
        // Сводка:
        //     Неопределенное состояние.
        Unset = 0 
    }
    /// <summary>
    /// Values are implicit: Small is 0, Middle 1, Large 2, so an unset field reads as Small.
    /// Inserting a member renumbers those after it.
    /// </summary>
    public enum VehicleSize
    {
        Small,
        Middle,
        Large,
    }

    public enum VehicleClass
    {
        /// <summary>
        /// Members after this count up from it: Motorcycle is 0, Car 1, up to TrailersAndRoadtrains
        /// at 5. So default(VehicleClass) is Motorcycle, not Unknow.
        /// </summary>
        Unknow = -1,
        Motorcycle,
        Car,
        SmallTruck,
        Bus,
        LargeTruck,
        TrailersAndRoadtrains
    }

    /// <summary>
    /// Тип нарушения
    /// </summary>
    public enum TypeViolation
    {
        //
        // Сводка:
        //     Нарушение средней скорости
        AverageSpeed =0,
        /// <summary>
        /// Скопление транспорта
        /// </summary>
        RoadCongestion = 1,
        //
        // Сводка:
        //     Движение по встречной полосе
        MovementOnOppositeLane = 2,
        //
        // Сводка:
        //     Остановогка транспорта
        VehicleStop = 3,
        //
        // Сводка:
        //     Красный свет
        RedLight = 4,
        //Выезд на встречную полосу
        ExitIntoOncomingLane = 5,
        //Отрыв от стоп-линии
        DepartureForStopLine = 6,
        //
        //Остановка на пешеходном переходе
        StopOnPedestrianCrossing = 7,
        //
        //Движение на запрещающий сигнал светофора
        DrivingOnForbiddingTrafficLight = 8,
        //
        //Нарушение правил парковки
        ParkingViolation = 9,
        //
        //Нарушение дорожной разметки
        MarkupViolation = 10,
        //Превышение количества осей\колес
        Overload = 11,
        //Снижение плотности транспортного потока
        TrafficJamDecreased = 13
    }
}
