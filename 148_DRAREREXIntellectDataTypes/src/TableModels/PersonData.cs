/*
 * Holds one person's record for tables and editors: name parts, department, card, vehicle, lock
 * and access-level fields, mostly stored as strings, plus read-only display properties derived
 * from them. A static constructor reads the ShowExpiredLevels application setting once per
 * process, and LevelAccess uses it to decide whether expired levels are listed. The string indexer
 * maps column names to values so table code can fetch cells by name, and several columns go
 * through the derived properties. Those properties guess a date culture from the separators in
 * expired and take localized texts from SharpShooterMultiLanguage. The copy constructor copies
 * each stored property; the derived ones need no copying because they are computed on every read.
 */
using System;
using System.Linq;
using System.Configuration;
using System.Globalization;

using DRAREREX.Localization;

namespace DRAREREX.Intellect.DataTypes.TableModels
{
    public class PersonData
    {
        #region Поля по умолчанию

        /// <summary>
        /// Process-wide switch read by LevelAccess; the static constructor always overwrites this
        /// initial true before any instance is used.
        /// </summary>
        private static bool _showExpiredLevels = true;  //параметр, показывать/не показывать истекшие уровни доступа
        #endregion

        /// <summary>
        /// Параметры необходимые для модуля "Настройка людей". Точно неизвестно используются ли в других модулях
        /// </summary>
        #region Параметры для модуля "Настройка людей"

        #region Личные данные

        /// <summary>
        /// Фамилия
        /// </summary>
        public String Surname { set; get; }
        /// <summary>
        /// Имя
        /// </summary>
        public String Name { set; get; }
        /// <summary>
        /// Отчество
        /// </summary>
        public String Patronymic { set; get; }
        #endregion

        #region Параметры сотрудника

        /// <summary>
        /// Id сотрудника
        /// </summary>
        public String Id { set; get; }
        /// <summary>
        /// Id сотрудника для интеграции
        /// </summary>
        public String ExternalId { set; get; }
        /// <summary>
        /// Id подразделения
        /// </summary>
        public String DepartmentId { set; get; }
        /// <summary>
        /// Название корневого родительского подразделения
        /// </summary>
        public String RootDepartmentName { set; get; }
        /// <summary>
        /// Id корневого родительского подразделения
        /// </summary>
        public String RootDepartmentId { set; get; }
        /// <summary>
        /// Название родительского подразделения
        /// </summary>
        public String DepartmentName { set; get; }
        /// <summary>
        /// Табельный
        /// </summary>
        public String TabNum { set; get; }
        /// <summary>
        /// Должность
        /// </summary>
        public String Post { set; get; }
        /// <summary>
        /// Массив рабочих графиков
        /// </summary>
        public Workschedule[] Workschedules { set; get; }
        /// <summary>
        /// Рабочий график
        /// </summary>
        public string Workschedule { set; get; }
        /// <summary>
        /// Пропуск
        /// </summary>
        public String Card { set; get; }
        /// <summary>
        /// Марка авто
        /// </summary>
        public String AutoBrand { set; get; }
        /// <summary>
        /// Рег. номер авто
        /// </summary>
        public String AutoNumber { set; get; }
        /// <summary>
        /// Телефон
        /// </summary>
        public String Phone { set; get; }
        /// <summary>
        /// Дата создании карты 
        /// </summary>
        public String CardCreatedDate { set; get; }
        /// <summary>
        /// Номер карты
        /// </summary>
        public String CardNumber { set; get; }
        /// <summary>
        /// Код карты
        /// </summary>
        public String CardCode { set; get; }
        /// <summary>
        /// Код ПИН 
        /// </summary>
        public String PinCode { set; get; }
        /// <summary>
        /// Заметка
        /// </summary>
        public String CommentOfCard { set; get; }

        #region Колонки для школ

        /// <summary>
        /// № договора
        /// </summary>
        public String ContractNumber { set; get; }
        /// <summary>
        /// Специальность
        /// </summary>
        public String Specialty { set; get; }
        /// <summary>
        /// Категория
        /// </summary>
        public String Category { set; get; }
        /// <summary>
        /// Курс
        /// </summary>
        public String Course { set; get; }

        #endregion

        /// <summary>
        /// Уровень доступа
        /// </summary>
        public String LevelAccess
        {
            get
            {                
                // A null Levels yields an empty string rather than throwing, so records built with
                // the copy constructor from a person with no levels still render.
                if( Levels != null )
                {                    
                    // When the setting hides expired levels, only the levels that Levels.GetActive
                    // reports for the current local time are named; otherwise every level name is
                    // joined with a comma and a space.
                    if( !_showExpiredLevels )
                        return string.Join(", ", Levels.GetActive(DateTime.Now).Select(s => s.Name));
                    else
                        return string.Join(", ", Levels.Select(s => s.Name));
                }
                else
                    return string.Empty;
            }
        }
        /// <summary>
        /// The parameterless constructor sets this to a new Levels; the setter and the copy
        /// constructor can replace it, including with null.
        /// </summary>
        public Levels Levels { set; get; }
        /// <summary>
        /// С какого числа
        /// </summary>
        public String begin_temp_level { set; get; }
        /// <summary>
        /// По какое число
        /// </summary>
        public String end_temp_level { set; get; }

        /// <summary>
        /// Временные времена выбранных уровней доступа
        /// </summary>
        public String levels_times { set; get; }

        /// <summary>
        /// Срок окончания карты
        /// </summary>
        public String expired { set; get; }

        /// <summary>
        /// Уровни доступа
        /// </summary>
        public String level_id { set; get; }

        #endregion

        /// <summary>
        /// Признак "Дата начала"
        /// </summary>
        public String Begin { set; get; }

        /// <summary>
        /// Заблокирован или нет
        /// 0 - нет, 1 - да
        /// </summary>
        public short? is_locked { set; get; }
        /// <summary>
        /// Является ли оператором интеллекта
        /// 0 - нет, 1 - да
        /// </summary>
        public int IsOperator { set; get; }
        /// <summary>
        /// Логин юзера
        /// </summary>
        public String Login { set; get; }
        #endregion

        #region Дополнительные параметры

        /// <summary>
        /// Корневое родительское 
        /// </summary>
        public String RootDepartmentNameAndDepartment
        {
            get
            {
                // With no root department name, only the department name is returned, which may
                // itself be null; otherwise the result is "Root / Department".
                if( string.IsNullOrEmpty( RootDepartmentName ) )
                    return DepartmentName;

                return RootDepartmentName + " / " + DepartmentName;
            }
        }
        /// <summary>
        /// Текст, который указывает блокировку карты
        /// </summary>
        public String IsLockedText 
        {
            // Only a stored value of exactly 1 counts as locked; null, 0 or any other number gives
            // the Unlocked text, and both texts come from the Shared resource group.
            get { return is_locked == 1 && is_locked.HasValue ? SharpShooterMultiLanguage.GetInstance().GetString( "Shared", "Locked" ) : SharpShooterMultiLanguage.GetInstance().GetString( "Shared", "Unlocked" ); }
        }
        /// <summary>
        /// Срок окончания карты
        /// </summary>
        public String CardExpiryDate 
        {
            get
            {
                // A null or empty expired returns null; the indexer turns that into "-".
                if( !string.IsNullOrEmpty( expired ) )
                {
                    // The culture is chosen from separators in the text: "." picks ru-RU, "/"
                    // picks fr-FR (day before month), anything else keeps de-DE; if both appear,
                    // "/" wins because it is checked last.
                    string culture = "de-DE";
                    if( expired.Contains( "." ) )
                        culture = "ru-RU";
                    if( expired.Contains( "/" ) )
                        culture = "fr-FR";

                    DateTime dateTime;
                    // TryParse guards the second Parse, so text that does not parse returns null
                    // instead of throwing; a valid value comes back in the sortable "s" pattern,
                    // yyyy-MM-ddTHH:mm:ss.
                    if( DateTime.TryParse( expired, new CultureInfo( culture ), DateTimeStyles.None, out dateTime ) )
                        return DateTime.Parse( expired, new CultureInfo( culture ) ).ToString( "s" );
                    else
                        return null;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Дата выдачи пропуска
        /// </summary>
        public String PassDateIssue 
        {
            get
            {
                #region установить формат даты

                // The culture is guessed from expired only, with the same separator rule as
                // CardExpiryDate, and is then applied to Begin too, so a Begin written in another
                // style may parse differently or fall back to its raw text.
                String culture = "de-DE";
                if( expired != null )
                {
                    if( expired.ToString().Contains( "." ) )
                        culture = "ru-RU";
                    if( expired.ToString().Contains( "/" ) )
                        culture = "fr-FR";
                }
                #endregion

                #region отформатировать даты из Begin и expired если они валидны
                // перевод в текст формата: d MMM yyyy (пример: 16 июн. 2013)
                // если больше нельзя перевести, то оставляем дату для вывода на экран

                string format  = SharpShooterMultiLanguage.GetInstance().GetString( "Shared", "Period2" );
                // Begin missing or empty leaves the start part as an empty string.
                string strDate = "";
                string strEnd  = "";
                DateTime date;

                if( !string.IsNullOrEmpty( Begin ) )
                {
                    // A parsable Begin is rewritten as "d MMM yyyy", with month names from the
                    // current thread culture; unparsable text is shown unchanged.
                    if( DateTime.TryParse( Begin, new CultureInfo( culture ), DateTimeStyles.None, out date ) )
                        strDate = date.ToString( "d MMM yyyy" );
                    else
                        strDate = Begin;
                }
                if( !string.IsNullOrEmpty( expired ) )
                {
                    // A parsed end date gets two leading spaces but raw unparsable text does not;
                    // a missing expired shows the localized NotSet text.
                    if( DateTime.TryParse( expired, new CultureInfo( culture ), DateTimeStyles.None, out date ) )
                        strEnd = "  " + date.ToString( "d MMM yyyy" );
                    else
                        strEnd = expired;
                }
                else
                    strEnd = SharpShooterMultiLanguage.GetInstance().GetString( "Shared", "NotSet" );
                #endregion

                // The Period2 resource string is the pattern, with the start text as {0} and the
                // end text as {1}.
                return String.Format( format, strDate, strEnd );
            }
        }

        /// <summary>
        /// Фамилия Имя Отчество
        /// </summary>
        public String FullName 
        { 
            get
            {
                // Non-empty parts are joined with single spaces; if Surname is empty the result
                // begins with a space before Name, and all parts empty give "".
                String most = "";
                if( !String.IsNullOrEmpty( Surname ) )
                    most = most + Surname;
                if( !String.IsNullOrEmpty( Name ) )
                    most = most + " " + Name;
                if( !String.IsNullOrEmpty( Patronymic ) )
                    most = most + " " + Patronymic;
                return most;
            }
        }
        /// <summary>
        /// Авто
        /// </summary>
        public String Auto
        { 
            get
            {
                // With a brand, the result is "Brand / Number" even when the number is null (then
                // "Brand / "); without one, the number alone is returned, possibly null.
                if( !String.IsNullOrEmpty( AutoBrand ) )
                    return AutoBrand + " / " + AutoNumber;
                return AutoNumber;
            }
        }
        #endregion

        /// <summary>
        /// Runs once, before the type is first used, so a changed setting takes effect only in a
        /// new process.
        /// </summary>
        static PersonData()
        {
            // A missing setting counts as "1". Text that bool.TryParse accepts ("true" or "false"
            // in any letter case) is used as is; any other text shows expired levels only if it is
            // exactly "1", so "0" or "yes" hides them.
            string setting = ConfigurationManager.AppSettings[ "ShowExpiredLevels" ] ?? "1";
            bool show = true;
            if( !bool.TryParse( setting, out show ) )
                show = setting == "1";
            _showExpiredLevels = show;
        }

        /// <summary>
        /// New records start with an empty Levels, so LevelAccess and the AccessLevels column have
        /// a collection to enumerate.
        /// </summary>
        public PersonData()
        {
            Levels = new Levels();
        }

        /// <summary>
        /// Copies each stored property one by one; a null person throws NullReferenceException on
        /// the first read. The Workschedules array is shared with the source, not cloned.
        /// </summary>
        public PersonData( PersonData person )
        {
            Surname = person.Surname;
            Name = person.Name;
            Patronymic = person.Patronymic;
            Id = person.Id;
            ExternalId = person.ExternalId;
            DepartmentId = person.DepartmentId;
            RootDepartmentName = person.RootDepartmentName;
            RootDepartmentId = person.RootDepartmentId;
            DepartmentName = person.DepartmentName;
            TabNum = person.TabNum;
            Post = person.Post;
            Workschedules = person.Workschedules;
            Workschedule = person.Workschedule;
            Card = person.Card;
            AutoBrand = person.AutoBrand;
            AutoNumber = person.AutoNumber;
            Phone = person.Phone;
            CardCreatedDate = person.CardCreatedDate;
            CardNumber = person.CardNumber;
            CardCode = person.CardCode;
            PinCode = person.PinCode;
            CommentOfCard = person.CommentOfCard;
            ContractNumber = person.ContractNumber;
            Specialty = person.Specialty;
            Category = person.Category;
            Course = person.Course;
            Levels = person.Levels;
            begin_temp_level = person.begin_temp_level;
            end_temp_level = person.end_temp_level;
            levels_times = person.levels_times;
            expired = person.expired;
            level_id = person.level_id;
            Begin = person.Begin;
            is_locked = person.is_locked;
            IsOperator = person.IsOperator;
            Login = person.Login;
        }
        /// <summary>
        /// Свойства по названию
        /// </summary>
        /// <param name="property">Название свойства</param>
        public virtual String this[ String property ]
        {
            get
            {
                // Unknown column names return an empty string rather than null. "Tabnum" and
                // "TabNum" both give the tab number, and "ParentDepartmentName" gives the root
                // department name.
                switch( property )
                {
                    // Id and DepartmentId are read through ToString, so a null value throws here
                    // instead of returning null as the other columns do.
                    case "Id": { return Id.ToString(); }
                    case "Surname": { return Surname; }
                    case "Name": { return Name; }
                    case "Patronymic": { return Patronymic; }
                    case "FullName": { return FullName; }
                    case "DepartmentId": { return DepartmentId.ToString(); }
                    case "DepartmentName": { return DepartmentName; }
                    case "ParentDepartmentName": { return RootDepartmentName; }
                    case "RootDepartmentNameAndDepartment": { return RootDepartmentNameAndDepartment; }
                    case "Phone": { return Phone; }
                    // Only CardCreatedDate and CardExpiryDate show "-" when empty; the other
                    // columns pass null or empty values through.
                    case "CardCreatedDate": { return string.IsNullOrEmpty( CardCreatedDate ) ? "-" : CardCreatedDate; }
                    case "CardNumber": { return CardNumber; }
                    case "CardCode": { return CardCode; }
                    // AccessLevels joins every level name with a bare comma and ignores the
                    // expired-level setting, while LevelAccess uses a comma and a space and
                    // applies it.
                    case "AccessLevels": { return string.Join( ",", Levels.Select( s => s.Name ) ); }
                    case "LevelAccess": { return LevelAccess; }
                    case "PassDateIssue": { return PassDateIssue; }
                    case "AutoNumber": { return AutoNumber; }
                    case "AutoBrand": { return AutoBrand; }
                    case "Auto": { return Auto; }
                    case "CommentOfCard": { return CommentOfCard; }
                    case "CardExpiryDate": { return string.IsNullOrEmpty( CardExpiryDate ) ? "-" : CardExpiryDate; }
                    case "PinCode": { return PinCode; }
                    case "Begin": { return Begin; }
                    case "ContractNumber": { return ContractNumber; }
                    case "Specialty": { return Specialty; }
                    case "Category": { return Category; }
                    case "Course": { return Course; }
                    case "Tabnum": { return TabNum; }
                    case "Post": { return Post; }
                    case "ExternalId": { return ExternalId; }
                    case "Workschedule": { return Workschedule; }
                    case "TabNum": { return TabNum; }
                }
                return "";
            }
        }
    }
}
