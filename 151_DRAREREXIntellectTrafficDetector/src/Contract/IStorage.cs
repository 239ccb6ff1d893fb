using System;
using System.Collections.Generic;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Contract
{
	///<summary>Интерфейс доступа к хранилищу</summary>
	public interface IStorage
	{
		///<summary>Запрос статистики</summary>
		///<param name="request">Запрос</param>
		///<returns>Статистика детектора</returns>
		DetectorStatistic MakeRequest(Request request);

		///<summary>Возвращает список детекторов</summary>
		///<returns>Список детекторов</returns>
		IEnumerable<Detector> Detectors { get; }

		///<summary>Возвращает список актуальных распознавателей</summary>
		///<returns>Список распознавателей</returns>
		IEnumerable<Detector> GetRecognizers();

		///<summary>Получить данные о гос номере транспортных средств, прошедших фиксацию детектором</summary>
		///<param name="detectorsId">Identity детектора с видео, куда будет привязано распознавание</param>
		///<param name="validity">Регион гос номера: 0-РФ, 1-KZ, 2-UA, 3-BY, 4-Неизвестен</param>
		///<param name="findNumber">Строка поиска по номеру. Не более 4-х символов</param>
		///<param name="dateFrom">Время начала выборки</param>
		///<param name="dateTo">Время окончания выборки</param>
		IEnumerable<RecognizersReportResult> GetNumbers(List<string> detectorsId, int validity, string findNumber, DateTime dateFrom, DateTime dateTo);
	    ///<summary>Получить картинку размещения гос номера</summary>
	    ///<param name="guid">id детектора</param>
	    ///<returns>Массив байтов jpeg картинки</returns>
	    byte[] GetRecognizeNumberFrame(string guid);

	}
}
