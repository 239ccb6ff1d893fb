using System;
using System.Collections.Generic;

namespace DRAREREX.Reporting.Pos.Models.ReportsByCancelProductSum
{
    /// <summary>
    /// модель данных для отчета "Регистрация отмен по товарам с суммой превышающей заданную"
    /// </summary>
    public class ReportsByCancelProductSumModel
    {
        /// <summary>
        /// Данные для визуализации в секции "Summ"
        /// </summary>
        public Dictionary<string, Object> Data { get; set; }

        /// <summary>
        /// Данные для визуализации в секции "statistic"
        /// </summary>
        public List<CashierData> TableCashier { get; set; }

        /// <summary>
        /// список найденных кассиров (для открытия новой страницы с подробностями)
        /// </summary>
        public List<string> CashiersNumbers { get; set; }

        /// <summary>
        /// список найденых ID чеков (для открытия новой страницы с подробностями)
        /// </summary>
        public List<int> ChecksIds { get; set; }

    }

    /// <summary>
    /// данные по кассиру
    /// </summary>
    public class CashierData
    {
        /// <summary>
        /// имя кассира
        /// </summary>
        public string CashierName { get; set; }

        /// <summary>
        /// номер кассира 
        /// </summary>
        public string CashierNumber { get; set; }

        /// <summary>
        /// общая стоимость отмененных товаров
        /// </summary>
        public double Summ { get; set; }

        /// <summary>
        /// количество операций
        /// </summary>
        public int CountOperations { get; set; }

        /// <summary>
        /// список найденых ID чеков (для формирования алерта)
        /// </summary>
        public List<int> ChecksIds { get; set; }

    }
} 
