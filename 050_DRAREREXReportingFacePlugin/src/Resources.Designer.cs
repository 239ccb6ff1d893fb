namespace DRAREREX.Reporting.FacePlugin {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DRAREREX.Reporting.FacePlugin.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap NoPhoto {
            get {
                object obj = ResourceManager.GetObject("NoPhoto", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap test {
            get {
                object obj = ResourceManager.GetObject("test", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap _0 {
            get {
                object obj = ResourceManager.GetObject("_0", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Действия.
        /// </summary>
        public static string ActionButtonTooltip {
            get {
                return ResourceManager.GetString("ActionButtonTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Уведомление.
        /// </summary>
        public static string AlertTitle {
            get {
                return ResourceManager.GetString("AlertTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Применить.
        /// </summary>
        public static string ApplyButtonText {
            get {
                return ResourceManager.GetString("ApplyButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to от.
        /// </summary>
        public static string AtLeast {
            get {
                return ResourceManager.GetString("AtLeast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Добавить в закладки.
        /// </summary>
        public static string BookmarkAdd {
            get {
                return ResourceManager.GetString("BookmarkAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Редактировать закладку.
        /// </summary>
        public static string BookmarkChange {
            get {
                return ResourceManager.GetString("BookmarkChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Редактор закладок.
        /// </summary>
        public static string BookmarkEditorTitle {
            get {
                return ResourceManager.GetString("BookmarkEditorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Камеры.
        /// </summary>
        public static string Cameras {
            get {
                return ResourceManager.GetString("Cameras", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Необходимо выбрать хотя бы одну камеру.
        /// </summary>
        public static string CamerasNotSelectedError {
            get {
                return ResourceManager.GetString("CamerasNotSelectedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Не удалось получить скриншот.
        /// </summary>
        public static string CannotGetScreenshot {
            get {
                return ResourceManager.GetString("CannotGetScreenshot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Подтверждение.
        /// </summary>
        public static string ConfirmationTitle {
            get {
                return ResourceManager.GetString("ConfirmationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to dd MMMM yyyy dddd.
        /// </summary>
        public static string DateGroupFormat {
            get {
                return ResourceManager.GetString("DateGroupFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to dd.MM.yyyy.
        /// </summary>
        public static string DateRecordDateFormat {
            get {
                return ResourceManager.GetString("DateRecordDateFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HH:mm:ss.
        /// </summary>
        public static string DateRecordTimeFormat {
            get {
                return ResourceManager.GetString("DateRecordTimeFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Удалить из закладок.
        /// </summary>
        public static string DeleteBookmarkButtonText {
            get {
                return ResourceManager.GetString("DeleteBookmarkButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Удаление текущего запроса остановит его выполнение. Вы все равно хотите удалить запрос?.
        /// </summary>
        public static string DeleteInProgressRequestWarning {
            get {
                return ResourceManager.GetString("DeleteInProgressRequestWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Удалить.
        /// </summary>
        public static string DeleteRequestButtonText {
            get {
                return ResourceManager.GetString("DeleteRequestButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Хотите удалить {0} запросов из истории?.
        /// </summary>
        public static string DeleteRequestsConfirmation {
            get {
                return ResourceManager.GetString("DeleteRequestsConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Экспорт.
        /// </summary>
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Текущую страницу с информацией по всем лицам.
        /// </summary>
        public static string ExportTypeAllInfo {
            get {
                return ResourceManager.GetString("ExportTypeAllInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Текущую страницу с информацией по выбранным лицам.
        /// </summary>
        public static string ExportTypeCurrentInfo {
            get {
                return ResourceManager.GetString("ExportTypeCurrentInfo", resourceCulture);
            }
        }

        public static string ExportTypePagesInfo {
            get {
                return ResourceManager.GetString("ExportTypePagesInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Фото.
        /// </summary>
        public static string face_export {
            get {
                return ResourceManager.GetString("face_export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Категория.
        /// </summary>
        public static string FaceFilterCriteria_Category {
            get {
                return ResourceManager.GetString("FaceFilterCriteria_Category", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to На предоставленном фото найдено более одного лица.
        /// </summary>
        public static string FaceNotFoundOnPhotoError {
            get {
                return ResourceManager.GetString("FaceNotFoundOnPhotoError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Поиск по фотографии.
        /// </summary>
        public static string FacePlugin {
            get {
                return ResourceManager.GetString("FacePlugin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Фронтальное распознавание лиц.
        /// </summary>
        public static string FaceRoles_FaceOperator_Description {
            get {
                return ResourceManager.GetString("FaceRoles_FaceOperator_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Фронтальное распознавание лиц.
        /// </summary>
        public static string FaceRoles_FaceOperator_DisplayName {
            get {
                return ResourceManager.GetString("FaceRoles_FaceOperator_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Камера.
        /// </summary>
        public static string FaceSortCriteria_Camera {
            get {
                return ResourceManager.GetString("FaceSortCriteria_Camera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сходство.
        /// </summary>
        public static string FaceSortCriteria_Similarity {
            get {
                return ResourceManager.GetString("FaceSortCriteria_Similarity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Время.
        /// </summary>
        public static string FaceSortCriteria_Time {
            get {
                return ResourceManager.GetString("FaceSortCriteria_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Файл.
        /// </summary>
        public static string FileTabCaption {
            get {
                return ResourceManager.GetString("FileTabCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Фильтр.
        /// </summary>
        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Захватить.
        /// </summary>
        public static string Grab {
            get {
                return ResourceManager.GetString("Grab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Интервал.
        /// </summary>
        public static string Interval {
            get {
                return ResourceManager.GetString("Interval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Порог сходства должен находиться в диапазоне от 0% до 100%.
        /// </summary>
        public static string InvalidSimilarityThresholdError {
            get {
                return ResourceManager.GetString("InvalidSimilarityThresholdError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Среди выбранных серверов нет ни одного, который обрабатывает все выбранные камеры.
        /// </summary>
        public static string NotAvailableServerError {
            get {
                return ResourceManager.GetString("NotAvailableServerError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Невозможно отправить фотографию.
        /// </summary>
        public static string PhotoNotUploadedError {
            get {
                return ResourceManager.GetString("PhotoNotUploadedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Фотографии.
        /// </summary>
        public static string PhotoPattern {
            get {
                return ResourceManager.GetString("PhotoPattern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to*.
        /// </summary>
        public static string Request_Bookmarked {
            get {
                return ResourceManager.GetString("Request_Bookmarked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Комментарий.
        /// </summary>
        public static string Request_Comment {
            get {
                return ResourceManager.GetString("Request_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Теги.
        /// </summary>
        public static string Request_Tags {
            get {
                return ResourceManager.GetString("Request_Tags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Запрос был удален до окончания его выполнения.
        /// </summary>
        public static string RequestDeleted {
            get {
                return ResourceManager.GetString("RequestDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to История запросов.
        /// </summary>
        public static string RequestHistoryButton_Caption {
            get {
                return ResourceManager.GetString("RequestHistoryButton_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to История запросов.
        /// </summary>
        public static string RequestHistoryDialog_Title {
            get {
                return ResourceManager.GetString("RequestHistoryDialog_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Запросы, в которых присутствует.
        /// </summary>
        public static string RequestSearch_Contains {
            get {
                return ResourceManager.GetString("RequestSearch_Contains", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сделанные.
        /// </summary>
        public static string RequestSearch_Period {
            get {
                return ResourceManager.GetString("RequestSearch_Period", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Автор.
        /// </summary>
        public static string RequestSortCriteria_Author {
            get {
                return ResourceManager.GetString("RequestSortCriteria_Author", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Комментарий.
        /// </summary>
        public static string RequestSortCriteria_Comment {
            get {
                return ResourceManager.GetString("RequestSortCriteria_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Время.
        /// </summary>
        public static string RequestSortCriteria_StartTime {
            get {
                return ResourceManager.GetString("RequestSortCriteria_StartTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Не выполнен.
        /// </summary>
        public static string RequestState_Canceled {
            get {
                return ResourceManager.GetString("RequestState_Canceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Выполнен.
        /// </summary>
        public static string RequestState_Completed {
            get {
                return ResourceManager.GetString("RequestState_Completed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка.
        /// </summary>
        public static string RequestState_Error {
            get {
                return ResourceManager.GetString("RequestState_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Поиск запущен.
        /// </summary>
        public static string RequestState_InProgress {
            get {
                return ResourceManager.GetString("RequestState_InProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Отменить поиск.
        /// </summary>
        public static string RequestStatusView_CancelSearch {
            get {
                return ResourceManager.GetString("RequestStatusView_CancelSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Идет загрузка данных.
        /// </summary>
        public static string RequestStatusView_DataLoading {
            get {
                return ResourceManager.GetString("RequestStatusView_DataLoading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Найденных лиц агентов: {0}. Прошло {1} (мм:сс).
        /// </summary>
        public static string RequestStatusView_Duration_Secs {
            get {
                return ResourceManager.GetString("RequestStatusView_Duration_Secs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Прошло {0} (чч:мм:сс).
        /// </summary>
        public static string RequestStatusView_ElapsedTime {
            get {
                return ResourceManager.GetString("RequestStatusView_ElapsedTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Найденных лиц агентов: {0}.
        /// </summary>
        public static string RequestStatusView_FoundFaces {
            get {
                return ResourceManager.GetString("RequestStatusView_FoundFaces", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Поиск запущен.
        /// </summary>
        public static string RequestStatusView_SearchIsRunning {
            get {
                return ResourceManager.GetString("RequestStatusView_SearchIsRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Закладки.
        /// </summary>
        public static string RerquestFilterCriteria_Bookmark {
            get {
                return ResourceManager.GetString("RerquestFilterCriteria_Bookmark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Возобновить последний поиск.
        /// </summary>
        public static string ResetSearchRequestButtonText {
            get {
                return ResourceManager.GetString("ResetSearchRequestButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Поиск по фотографии.
        /// </summary>
        public static string SearchByPhoto {
            get {
                return ResourceManager.GetString("SearchByPhoto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Позволяет осуществить поиск в видеоархиве по фотографии лица.
        /// </summary>
        public static string SearchByPhotoDescription {
            get {
                return ResourceManager.GetString("SearchByPhotoDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Выполнить поиск.
        /// </summary>
        public static string SearchRequestButtonText {
            get {
                return ResourceManager.GetString("SearchRequestButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Серверы.
        /// </summary>
        public static string Servers {
            get {
                return ResourceManager.GetString("Servers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Необходимо выбрать хотя бы один сервер.
        /// </summary>
        public static string ServersNotSelectedError {
            get {
                return ResourceManager.GetString("ServersNotSelectedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Выбрать интервал.
        /// </summary>
        public static string SetInterval {
            get {
                return ResourceManager.GetString("SetInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Порог сходства.
        /// </summary>
        public static string SimilarityThreshold {
            get {
                return ResourceManager.GetString("SimilarityThreshold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сортировать.
        /// </summary>
        public static string SortBy {
            get {
                return ResourceManager.GetString("SortBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to По возрастанию.
        /// </summary>
        public static string SortOrder_Ascending {
            get {
                return ResourceManager.GetString("SortOrder_Ascending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to По убыванию.
        /// </summary>
        public static string SortOrder_Descending {
            get {
                return ResourceManager.GetString("SortOrder_Descending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Запустить.
        /// </summary>
        public static string StartSearch {
            get {
                return ResourceManager.GetString("StartSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Остановить.
        /// </summary>
        public static string StopSearch {
            get {
                return ResourceManager.GetString("StopSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Автор.
        /// </summary>
        public static string ToolTip_Author {
            get {
                return ResourceManager.GetString("ToolTip_Author", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Комментарий.
        /// </summary>
        public static string ToolTip_Comment {
            get {
                return ResourceManager.GetString("ToolTip_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Длительность.
        /// </summary>
        public static string ToolTip_Duration {
            get {
                return ResourceManager.GetString("ToolTip_Duration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Формат.
        /// </summary>
        public static string ToolTip_Format {
            get {
                return ResourceManager.GetString("ToolTip_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Найденных лиц.
        /// </summary>
        public static string ToolTip_FoundFaces {
            get {
                return ResourceManager.GetString("ToolTip_FoundFaces", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to От.
        /// </summary>
        public static string ToolTip_From {
            get {
                return ResourceManager.GetString("ToolTip_From", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Перейти к записи.
        /// </summary>
        public static string ToolTip_GotoRecord {
            get {
                return ResourceManager.GetString("ToolTip_GotoRecord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Интервал.
        /// </summary>
        public static string ToolTip_Interval {
            get {
                return ResourceManager.GetString("ToolTip_Interval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Время запуска.
        /// </summary>
        public static string ToolTip_StartTime {
            get {
                return ResourceManager.GetString("ToolTip_StartTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to До.
        /// </summary>
        public static string ToolTip_To {
            get {
                return ResourceManager.GetString("ToolTip_To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Всего {0}.
        /// </summary>
        public static string TotalRequestCount {
            get {
                return ResourceManager.GetString("TotalRequestCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Загрузить.
        /// </summary>
        public static string UploadButtonCaption {
            get {
                return ResourceManager.GetString("UploadButtonCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Загрузить фотографию.
        /// </summary>
        public static string UploadPhotoButtonCaption {
            get {
                return ResourceManager.GetString("UploadPhotoButtonCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обрезать фотографию.
        /// </summary>
        public static string UploadPhotoCropPhotoStepTitle {
            get {
                return ResourceManager.GetString("UploadPhotoCropPhotoStepTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Загрузить фотографию с файла.
        /// </summary>
        public static string UploadPhotoDialogTitleFile {
            get {
                return ResourceManager.GetString("UploadPhotoDialogTitleFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вырезать фотографию из видеопотока.
        /// </summary>
        public static string UploadPhotoDialogTitleVideo {
            get {
                return ResourceManager.GetString("UploadPhotoDialogTitleVideo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Невозможно загрузить фотографию по указанному адресу.
        /// </summary>
        public static string UploadPhotoUrlFailureDescription {
            get {
                return ResourceManager.GetString("UploadPhotoUrlFailureDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Выбрать фотографию с прикрепленного видеопотока.
        /// </summary>
        public static string UploadVideoButtonCaption {
            get {
                return ResourceManager.GetString("UploadVideoButtonCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ссылка.
        /// </summary>
        public static string UrlTabCaption {
            get {
                return ResourceManager.GetString("UrlTabCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Предупреждения.
        /// </summary>
        public static string WarningButtonTooltip {
            get {
                return ResourceManager.GetString("WarningButtonTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Предупреждение.
        /// </summary>
        public static string WarningCategory {
            get {
                return ResourceManager.GetString("WarningCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка веб-сервиса Поиска по фотографии.
        /// </summary>
        public static string WebServer_Error {
            get {
                return ResourceManager.GetString("WebServer_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to без фильтра.
        /// </summary>
        public static string WithoutFilter {
            get {
                return ResourceManager.GetString("WithoutFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Отмена.
        /// </summary>
        public static string WizardButtonCancel {
            get {
                return ResourceManager.GetString("WizardButtonCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Далее.
        /// </summary>
        public static string WizardButtonNext {
            get {
                return ResourceManager.GetString("WizardButtonNext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string WizardButtonOk {
            get {
                return ResourceManager.GetString("WizardButtonOk", resourceCulture);
            }
        }
    }
}
