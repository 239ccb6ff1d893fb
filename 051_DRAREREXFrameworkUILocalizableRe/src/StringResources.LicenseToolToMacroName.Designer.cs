namespace DRAREREX.Framework.UI.LocalizableResources
{
	/// <summary>
	///    A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	public partial class StringResources
	{
		 public static string LicenseTool_ChooseUtilityModePageDescription
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_ChooseUtilityModePageDescription",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Внимание! Добавление лицензий для подразделений/отчуждение лицензий из подразделений выполняется в консоли администрирования </summary>
		 public static string LicenseTool_ChooseUtilityModeWarningDescription
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_ChooseUtilityModeWarningDescription",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Компьютер из запроса не найден в конфигурации. Выполните повторную подготовку запроса в соответствии с актуальной конфигурацией.</summary>
		 public static string LicenseTool_ComputerFromRequestNotFoundInConfiguration
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_ComputerFromRequestNotFoundInConfiguration",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Компьютер с указанным внешним кодом не найден в конфигурации. Выполните повторную подготовку запроса в соответствии с актуальной конфигурацией.</summary>
		 public static string LicenseTool_ComputerNotFoundByHID
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_ComputerNotFoundByHID",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Конфигурация с указанным номером не существует.</summary>
		 public static string LicenseTool_ConfiguriationNotFoundBySerialNumber
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_ConfiguriationNotFoundBySerialNumber",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Продолжить</summary>
		 public static string LicenseTool_ContinueButton
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_ContinueButton",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Текст текущей лицензии</summary>
		 public static string LicenseTool_CurrentLicenseText
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_CurrentLicenseText",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Удаленная лицензия &quot;{0}&quot;.Комментарий: {1}.....Место установки ключа: {2}....Срок действия: {3}.....Серийный номер: {4}....Тип лицензии: {5}....Внешний код: {6}</summary>
		 public static string LicenseTool_DeleteActivationKeyOption
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_DeleteActivationKeyOption",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Лицензия удалена</summary>
		 public static string LicenseTool_DeleteActivationKeyResultHeader
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_DeleteActivationKeyResultHeader",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Операция удаления лицензии прошла успешно. Для применения изменений перезапустите все сервисы Jaltavex RX.</summary>
		 public static string LicenseTool_DeleteActivationKeyStatusOk
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_DeleteActivationKeyStatusOk",_resourceCulture);
			 }		 
		 }

		 public static string LicenseTool_DemoMode
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_DemoMode",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Название подразделения не должно быть пустым</summary>
		 public static string LicenseTool_EmptyDomainWarning
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_EmptyDomainWarning",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Укажите файл запроса на подготовку ключа активации</summary>
		 public static string LicenseTool_EmptyPathToSaveRequestWarning
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_EmptyPathToSaveRequestWarning",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Имя пользователя не должно быть пустым</summary>
		 public static string LicenseTool_EmptyUserNameWarning
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_EmptyUserNameWarning",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Ввести ключ активации</summary>
		 public static string LicenseTool_EnterActivationKeyOption
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_EnterActivationKeyOption",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Произошла ошибка подготовки запроса ключа активации.</summary>
		 public static string LicenseTool_ErrorWhilePreparingActivationRequest
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_ErrorWhilePreparingActivationRequest",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Указано превышенное количество модулей "{0}" {1}: {2}</summary>
		 public static string LicenseTool_ExceededModuleQuantityInConfiguration
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_ExceededModuleQuantityInConfiguration",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Компьютера {0} исключен из подразделения.</summary>
		 public static string LicenseTool_ExcludeFromDomainStatusOk
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_ExcludeFromDomainStatusOk",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Готово</summary>
		 public static string LicenseTool_FinishButton
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_FinishButton",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Утилита для работы с ключами активации</summary>
		 public static string LicenseTool_Header
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_Header",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Хост:</summary>
		 public static string LicenseTool_HostLabel
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_HostLabel",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Удаление лицензии</summary>
		 public static string LicenseTool_LicenseKeyDeletePage_HeaderDescription
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_LicenseKeyDeletePage_HeaderDescription",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Сохраните введенный ключ, он удалится из БД.</summary>
		 public static string LicenseTool_LicenseKeyDeletePage_youCouldSaveLabel
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_LicenseKeyDeletePage_youCouldSaveLabel",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Применить</summary>
		 public static string LicenseTool_LicenseKeyLoadPage_applyButton
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_LicenseKeyLoadPage_applyButton",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Обзор</summary>
		 public static string LicenseTool_LicenseKeyLoadPage_browseButton
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_LicenseKeyLoadPage_browseButton",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Выберите файл ключа или скопируйте его текст вручную</summary>
		 public static string LicenseTool_LicenseKeyLoadPage_chooseBrowseLabel
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_LicenseKeyLoadPage_chooseBrowseLabel",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Перетащите фaйл ключа в это окно</summary>
		 public static string LicenseTool_LicenseKeyLoadPage_dragToAreaLabel
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_LicenseKeyLoadPage_dragToAreaLabel",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Загрузка ключа активации</summary>
		 public static string LicenseTool_LicenseKeyLoadPage_HeaderDescription
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_LicenseKeyLoadPage_HeaderDescription",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Перетащите этот файл в окно программы для автоматической активации</summary>
		 public static string LicenseTool_LicenseKeySavingPage_dragImageLabel
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_LicenseKeySavingPage_dragImageLabel",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Перейти в папку с файлом.</summary>
		 public static string LicenseTool_LicenseKeySavingPage_goToFolderLabel
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_LicenseKeySavingPage_goToFolderLabel",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Сохранение ключа активации</summary>
		 public static string LicenseTool_LicenseKeySavingPage_HeaderDescription
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_LicenseKeySavingPage_HeaderDescription",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Закрыть</summary>
		 public static string LicenseTool_LicenseKeySavingPage_okButton
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_LicenseKeySavingPage_okButton",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Нажмите кнопку для сохранения файла ключа.</summary>
		 public static string LicenseTool_LicenseKeySavingPage_pressButtonToSaveLicenseLabel
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_LicenseKeySavingPage_pressButtonToSaveLicenseLabel",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Сохранить</summary>
		 public static string LicenseTool_LicenseKeySavingPage_saveButton
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_LicenseKeySavingPage_saveButton",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Загрузить ключ активации</summary>
		 public static string LicenseTool_LoadActivationKeyOption
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_LoadActivationKeyOption",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Укажите файл ключа активации</summary>
		 public static string LicenseTool_LoadKeyDialogTitle
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_LoadKeyDialogTitle",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Вход</summary>
		 public static string LicenseTool_LoginButtonText
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_LoginButtonText",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Для управления лицензиями в серверной файловой версии Jaltavex RX необходимо быть членом группы пользователей &quot;Доверенные администраторы&quot;.</summary>
		 public static string LicenseTool_LoginPageDescription
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_LoginPageDescription",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Вход в Jaltavex RX</summary>
		 public static string LicenseTool_LoginPageHeader
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_LoginPageHeader",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Ошибка! Для данного серверного компонента в заказе не указан необходимый продукт &quot;Jaltavex RX&quot;.</summary>
		 public static string LicenseTool_NewProductBuyRequired
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_NewProductBuyRequired",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Продолжить</summary>
		 public static string LicenseTool_NextButton
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_NextButton",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Недостаточное количество лицензий в конфигурации &quot;{0}&quot;. Необходимое количество {1}: {2}. Допустимее количество: {3}.</summary>
		 public static string LicenseTool_NotEnoughModuleQuantityError
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_NotEnoughModuleQuantityError",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Компьютер ""{0}"" указан в ключе активации неоднократно.</summary>
		 public static string LicenseTool_NotUniqueComputersInRequest
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_NotUniqueComputersInRequest",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Ок</summary>
		 public static string LicenseTool_OkButtonText
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_OkButtonText",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Ошибка: {0}</summary>
		 public static string LicenseTool_OnlineActivationError
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_OnlineActivationError",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Ошибка!</summary>
		 public static string LicenseTool_OperationResult_ActivationFailed
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_OperationResult_ActivationFailed",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Активация не выполнена.</summary>
		 public static string LicenseTool_OperationResult_ActivationFailedDescription
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_OperationResult_ActivationFailedDescription",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Повторную операцию можно начать со страницы выбора режима работы утилиты.</summary>
		 public static string LicenseTool_OperationResult_Description
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_OperationResult_Description",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Не найден запрос ключа активации.</summary>
		 public static string LicenseTool_OperationResult_EmptyRequestErrorDescription
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_OperationResult_EmptyRequestErrorDescription",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Пароль</summary>
		 public static string LicenseTool_PasswordLabel
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_PasswordLabel",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Подготовить запрос ключа активации</summary>
		 public static string LicenseTool_PrepareActivationRequestOption
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_PrepareActivationRequestOption",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Управление физическим количеством лицензий.</summary>
		 public static string LicenseTool_RenameDomainDescription
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_RenameDomainDescription",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Название подразделения:</summary>
		 public static string LicenseTool_RenameDomainLabel
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_RenameDomainLabel",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Управление компьютерами в подразделениях</summary>
		 public static string LicenseTool_RenameDomainOption
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_RenameDomainOption",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Управление компьютерами в подразделении.</summary>
		 public static string LicenseTool_RenameDomainPage_Description
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_RenameDomainPage_Description",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Управление компьютерами в подразделениях</summary>
		 public static string LicenseTool_RenameDomainPage_Header
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_RenameDomainPage_Header",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Изменения сохранены</summary>
		 public static string LicenseTool_RenameDomainResultHeader
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_RenameDomainResultHeader",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Операция выполнена успешно. Для вступления изменений в силу перезапустите все сервисы Jaltavex RX.</summary>
		 public static string LicenseTool_RenameDomainStatusOk
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_RenameDomainStatusOk",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Запрос на подготовку ключа активации</summary>
		 public static string LicenseTool_RequestActivationKeyOption
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_RequestActivationKeyOption",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Ошибка! Файл запроса содержит модуль "{0}" (Код модуля: {1}), который не указан в заказе.</summary>
		 public static string LicenseTool_RequestFileHasModuleWhichNotInOrder
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_RequestFileHasModuleWhichNotInOrder",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Ошибка! Количество лицензий модуля "{0}" (Код модуля: {1}) в файле запроса ({2} шт.) превышает указанное в заказе количество ({3} шт.).</summary>
		 public static string LicenseTool_RequestFileHasMoreModulesThenInOrder
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_RequestFileHasMoreModulesThenInOrder",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Указанное количество компьютеров превышает допустимый максимум.</summary>
		 public static string LicenseTool_RequestKeyHasMoreComputers
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_RequestKeyHasMoreComputers",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Сохранить ключ активации</summary>
		 public static string LicenseTool_SaveActivationKeyOption
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_SaveActivationKeyOption",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Ключ успешно обработан</summary>
		 public static string LicenseTool_SaveActivationKeyResultHeader
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_SaveActivationKeyResultHeader",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Операция активации прошла успешно. Для применения изменений перезапустите все сервисы Jaltavex RX.</summary>
		 public static string LicenseTool_SaveActivationKeyStatusOk
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_SaveActivationKeyStatusOk",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Укажите путь и имя файла запроса на подготовку ключа активации</summary>
		 public static string LicenseTool_SaveActivationRequestDialogTitle
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_SaveActivationRequestDialogTitle",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Куда сохранить файл ключа?</summary>
		 public static string LicenseTool_SaveKeyDialogTitle
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_SaveKeyDialogTitle",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Перенос лицензий с предыдущей активированной конфигурации в файл-запрос не возможен в конфигурации, содержащей несколько серверов.</summary>
		 public static string LicenseTool_SerialNumberActivation_MultipleServersNotPossible
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_SerialNumberActivation_MultipleServersNotPossible",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Режим ввода конфигурации</summary>
		 public static string LicenseTool_SerialNumberEnterMode
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_SerialNumberEnterMode",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Введите серийный номер для управления конфигурацией</summary>
		 public static string LicenseTool_SerialNumberEnterPage_enterSerialLabel
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_SerialNumberEnterPage_enterSerialLabel",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Укажите серийный номер для управления конфигурацией.</summary>
		 public static string LicenseTool_SerialNumberEnterPage_HeaderDescription
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_SerialNumberEnterPage_HeaderDescription",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Использовать текущий</summary>
		 public static string LicenseTool_SerialNumberEnterPage_UseCurrentSerialNumberCheckBox
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_SerialNumberEnterPage_UseCurrentSerialNumberCheckBox",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Укажите серийный номер</summary>
		 public static string LicenseTool_SerialNumberIsEmpty
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_SerialNumberIsEmpty",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Срок действия конфигурации с серийным номером &quot;{0}&quot; истек</summary>
		 public static string LicenseTool_SerialNumberIsExpired
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_SerialNumberIsExpired",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Конфигурация с серийным номером &quot;{0}&quot; не активна</summary>
		 public static string LicenseTool_SerialNumberIsInHistory
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_SerialNumberIsInHistory",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Срок начала действия конфигурации с серийным номером &quot;{0}&quot; еще не наступил</summary>
		 public static string LicenseTool_SerialNumberIsNotActiveYet
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_SerialNumberIsNotActiveYet",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Конфигурация с серийным номером &quot;{0}&quot; не найдена</summary>
		 public static string LicenseTool_SerialNumberNotFound
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_SerialNumberNotFound",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Управление требуемой конфигурацией</summary>
		 public static string LicenseTool_SetRequiredConfigurationOption
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_SetRequiredConfigurationOption",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Действующей</summary>
		 public static string LicenseTool_UseCurrentConfigurationOption
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_UseCurrentConfigurationOption",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Логин</summary>
		 public static string LicenseTool_UserNameLabel
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_UserNameLabel",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Внимание!</summary>
		 public static string LicenseTool_WarningMessageHeader
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_WarningMessageHeader",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Для подготовки запроса на ключ активации и загрузки ключа на сервер Jaltavex RX используйте мастер действий</summary>
		 public static string LicenseTool_WizardModeOptionToolTip
		 {
			 get
			 {
			 	return ResourceManager.GetString("LicenseTool_WizardModeOptionToolTip",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Добавить</summary>
		 public static string ListEditor_Add
		 {
			 get
			 {
			 	return ResourceManager.GetString("ListEditor_Add",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Добавить...</summary>
		 public static string ListEditor_AddButton
		 {
			 get
			 {
			 	return ResourceManager.GetString("ListEditor_AddButton",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Данный элемент уже есть в списке</summary>
		 public static string ListEditor_DefaultMessageForExistItem
		 {
			 get
			 {
			 	return ResourceManager.GetString("ListEditor_DefaultMessageForExistItem",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Вы действительно хотите удалить &quot;{0}&quot;?</summary>
		 public static string ListEditor_DefaultRemoveMessage
		 {
			 get
			 {
			 	return ResourceManager.GetString("ListEditor_DefaultRemoveMessage",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Значение не может быть пустым</summary>
		 public static string ListEditor_DefaultValidationMessage
		 {
			 get
			 {
			 	return ResourceManager.GetString("ListEditor_DefaultValidationMessage",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Удалить</summary>
		 public static string ListEditor_Remove
		 {
			 get
			 {
			 	return ResourceManager.GetString("ListEditor_Remove",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Удалить</summary>
		 public static string ListEditor_RemoveButton
		 {
			 get
			 {
			 	return ResourceManager.GetString("ListEditor_RemoveButton",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 /// Подключение к Jaltavex HD Cloud. </summary>
		 public static string ListManagement_CloudConnected_ToolTip_Text
		 {
			 get
			 {
			 	return ResourceManager.GetString("ListManagement_CloudConnected_ToolTip_Text",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 /// Недоступно подключение к Jaltavex HD Cloud. </summary>
		 public static string ListManagement_CloudDisconnected_ToolTip_Text
		 {
			 get
			 {
			 	return ResourceManager.GetString("ListManagement_CloudDisconnected_ToolTip_Text",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Показывать</summary>
		 public static string ListManagement_Text
		 {
			 get
			 {
			 	return ResourceManager.GetString("ListManagement_Text",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Выбор карт</summary>
		 public static string ListValueEditorTitle_SelectingMaps
		 {
			 get
			 {
			 	return ResourceManager.GetString("ListValueEditorTitle_SelectingMaps",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Нет</summary>
		 public static string LocalizableBooleanTypeConverter_False
		 {
			 get
			 {
			 	return ResourceManager.GetString("LocalizableBooleanTypeConverter_False",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Да</summary>
		 public static string LocalizableBooleanTypeConverter_True
		 {
			 get
			 {
			 	return ResourceManager.GetString("LocalizableBooleanTypeConverter_True",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Календарь</summary>
		 public static string LocalizableCalendarType_Caption
		 {
			 get
			 {
			 	return ResourceManager.GetString("LocalizableCalendarType_Caption",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Григорианский</summary>
		 public static string LocalizableCalendarType_Gregorian
		 {
			 get
			 {
			 	return ResourceManager.GetString("LocalizableCalendarType_Gregorian",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Длинный формат даты</summary>
		 public static string LocalizableCalendarType_LongFormat
		 {
			 get
			 {
			 	return ResourceManager.GetString("LocalizableCalendarType_LongFormat",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Персидский</summary>
		 public static string LocalizableCalendarType_Persian
		 {
			 get
			 {
			 	return ResourceManager.GetString("LocalizableCalendarType_Persian",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Короткий формат даты</summary>
		 public static string LocalizableCalendarType_ShortFormat
		 {
			 get
			 {
			 	return ResourceManager.GetString("LocalizableCalendarType_ShortFormat",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///На компьютере нет доступных дисков</summary>
		 public static string LocalRootFolderListView_NoAvailableVolumes
		 {
			 get
			 {
			 	return ResourceManager.GetString("LocalRootFolderListView_NoAvailableVolumes",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Открыть файл журнала</summary>
		 public static string LoggingParametersEditor_OpenClientLogLabel
		 {
			 get
			 {
			 	return ResourceManager.GetString("LoggingParametersEditor_OpenClientLogLabel",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Неизвестный  уровень журналирования</summary>
		 public static string LogLevelHelpers_UnknownLogLevel
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogLevelHelpers_UnknownLogLevel",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Завершение работы</summary>
		 public static string LogoffForm_TitleLabel
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogoffForm_TitleLabel",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Перезапись архива:</summary>
		 public static string LogRotate_Archive_Interval
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_Archive_Interval",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///час</summary>
		 public static string LogRotate_Archive_Interval_Hours
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_Archive_Interval_Hours",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Расположение архива</summary>
		 public static string LogRotate_Archive_Location
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_Archive_Location",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Максимальный файл:</summary>
		 public static string LogRotate_Archive_MaxFileSize
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_Archive_MaxFileSize",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Параметры журналирования</summary>
		 public static string LogRotate_Caption
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_Caption",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Параметры архивирования</summary>
		 public static string LogRotate_GroupBox_Backup
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_GroupBox_Backup",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Параметры ротации журналов</summary>
		 public static string LogRotate_GroupBox_LogArchivingOptions
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_GroupBox_LogArchivingOptions",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Параметры хранения</summary>
		 public static string LogRotate_GroupBox_LogStorageOptions
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_GroupBox_LogStorageOptions",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Выбор расположения для архивации</summary>
		 public static string LogRotate_LocationDialog_Description
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_LocationDialog_Description",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Детальный вывод ошибок</summary>
		 public static string LogRotate_LogLevel_TraceExceptions
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_LogLevel_TraceExceptions",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Текущая конфигурация некорректна</summary>
		 public static string LogRotate_MessageBox_BadConfiguration
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_MessageBox_BadConfiguration",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Невозможно получить параметры уровня журналирования</summary>
		 public static string LogRotate_MessageBox_GetLogLevelError
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_MessageBox_GetLogLevelError",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Подождите…</summary>
		 public static string LogRotate_PleaseWaitLabel
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_PleaseWaitLabel",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Для применения изменений перезапустите Jaltavex RX Server</summary>
		 public static string LogRotate_RestartClientMessage
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_RestartClientMessage",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Файл:</summary>
		 public static string LogRotate_Rolling_MaxFileSize
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_Rolling_MaxFileSize",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Максимальное количество файлов:</summary>
		 public static string LogRotate_Rolling_MaxSizeRollBackups
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_Rolling_MaxSizeRollBackups",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Вернуть рекомендованное значение</summary>
		 public static string LogRotate_Rolling_ToDefaultToolTip
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_Rolling_ToDefaultToolTip",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Размер:</summary>
		 public static string LogRotate_Size
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_Size",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///MБ</summary>
		 public static string LogRotate_Size_MB
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_Size_MB",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Хранить:</summary>
		 public static string LogRotate_Storage_Days
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_Storage_Days",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Расположение журналов</summary>
		 public static string LogRotate_StoreOptions_Location
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_StoreOptions_Location",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Jaltavex RX Client</summary>
		 public static string LogRotate_Tab_Client
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_Tab_Client",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Уровень журналирования</summary>
		 public static string LogRotate_Tab_LogLevel
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_Tab_LogLevel",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Jaltavex RX Server</summary>
		 public static string LogRotate_Tab_Server
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_Tab_Server",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///час(а).</summary>
		 public static string LogRotate_Time
		 {
			 get
			 {
			 	return ResourceManager.GetString("LogRotate_Time",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 /// Событие LPR. </summary>
		 public static string LPREvent_ToolTip_Text
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPREvent_ToolTip_Text",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Списки</summary>
		 public static string LPRLists_Text
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRLists_Text",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Кол-во осей</summary>
		 public static string LPRSearchRuleView_AxleCount
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_AxleCount",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Жизнеспособность лица</summary>
		 public static string LPRSearchRuleView_FaceLiveliness
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_FaceLiveliness",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Тип номерного знака:</summary>
		 public static string LPRSearchRuleView_PlateType
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_PlateType",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Марка т/с:</summary>
		 public static string LPRSearchRuleView_VehicleBrand
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_VehicleBrand",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Класс т/с:</summary>
		 public static string LPRSearchRuleView_VehicleClass
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_VehicleClass",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Страна т/с:</summary>
		 public static string LPRSearchRuleView_VehicleCountry
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_VehicleCountry",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Направление т/с:</summary>
		 public static string LPRSearchRuleView_VehicleDirection
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_VehicleDirection",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Входящее</summary>
		 public static string LPRSearchRuleView_VehicleDirectionIncoming
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_VehicleDirectionIncoming",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Исходящее</summary>
		 public static string LPRSearchRuleView_VehicleDirectionOutgoing
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_VehicleDirectionOutgoing",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Свет фар:</summary>
		 public static string LPRSearchRuleView_VehicleHeadlights
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_VehicleHeadlights",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Выключен</summary>
		 public static string LPRSearchRuleView_VehicleHeadlightsDisabled
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_VehicleHeadlightsDisabled",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Включен</summary>
		 public static string LPRSearchRuleView_VehicleHeadlightsEnabled
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_VehicleHeadlightsEnabled",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Модель т/с:</summary>
		 public static string LPRSearchRuleView_VehicleModel
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_VehicleModel",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Номер т/с:</summary>
		 public static string LPRSearchRuleView_VehiclePlateNumber
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_VehiclePlateNumber",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Назначение т/с:</summary>
		 public static string LPRSearchRuleView_VehiclePurpose
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_VehiclePurpose",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Скорая помощь</summary>
		 public static string LPRSearchRuleView_VehiclePurposeAmbulance
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_VehiclePurposeAmbulance",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Пожарная служба</summary>
		 public static string LPRSearchRuleView_VehiclePurposeFireTrucks
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_VehiclePurposeFireTrucks",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Полицейский</summary>
		 public static string LPRSearchRuleView_VehiclePurposePolice
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_VehiclePurposePolice",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Скорость т/с:</summary>
		 public static string LPRSearchRuleView_VehicleSpeed
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_VehicleSpeed",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Состояние т/с:</summary>
		 public static string LPRSearchRuleView_VehicleState
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_VehicleState",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Подкласс т/с:</summary>
		 public static string LPRSearchRuleView_VehicleSubclass
		 {
			 get
			 {
			 	return ResourceManager.GetString("LPRSearchRuleView_VehicleSubclass",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Новое значение:</summary>
		 public static string MacroAudit_NewValue
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroAudit_NewValue",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Правило события камеры</summary>
		 public static string MacroAutoRule
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroAutoRule",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Управляет событиями камеры. С помощью этого правила можно управлять действиями, которые должны производиться, при наступлении того или иного события камеры. Параметры, которые судят о реакции системы на событие, задаются в окне свойств элемента Правила. Для того чтобы открыть окно свойств элемента Правила, необходимо активизировать соответствующий элемент на диаграмме и нажать клавишу F4 или выбрать пункт «Свойства» контекстного меню или воспользоваться комбинацией клавиш Alt+Enter.</summary>
		 public static string MacroAutoRuleDescription
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroAutoRuleDescription",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Операция распознавания номеров</summary>
		 public static string MacroChangeDetectorState
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroChangeDetectorState",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Действие</summary>
		 public static string MacroChangeDetectorState_Action
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroChangeDetectorState_Action",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Метод распознавания</summary>
		 public static string MacroChangeDetectorState_Detector
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroChangeDetectorState_Detector",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Ошибка! Устройство {0} превысило размер: {1} Мб</summary>
		 public static string MacroCondition_Archive_Error
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroCondition_Archive_Error",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Устройство {0} восстановлено.</summary>
		 public static string MacroCondition_Archive_Restored
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroCondition_Archive_Restored",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Потеряно соединение с сервером(Server: {0}, Process: {1}, PID: {2}).</summary>
		 public static string MacroCondition_LicenseServer_Connection_Broken
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroCondition_LicenseServer_Connection_Broken",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Соединение с сервером восстановлено (Server: {0}, Process: {1}, PID: {2}).</summary>
		 public static string MacroCondition_LicenseServer_Connection_Restored
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroCondition_LicenseServer_Connection_Restored",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Сервер {0} подключен</summary>
		 public static string MacroCondition_Server_Connected
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroCondition_Server_Connected",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Сервер {0} отключен</summary>
		 public static string MacroCondition_Server_Disconnected
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroCondition_Server_Disconnected",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Показатели системы</summary>
		 public static string MacroCondition_Statistics
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroCondition_Statistics",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Циклическое правило</summary>
		 public static string MacroCycleRule
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroCycleRule",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Осуществляет управление циклическими правилами. С помощью этого правила можно распознавать получаемые из внешних источников номера, сохранять снимки с данными для последующей обработки, генерировать различные события в зависимости от полученных данных. Настройки, применяемые при использовании правила, задаются в окне свойств. Для того, чтобы открыть окно свойств элемента Правила, необходимо активизировать соответствующий элемент на диаграмме и нажать клавишу F4 или выбрать пункт «Свойства» контекстного меню, или воспользоваться комбинацией клавиш Alt+Enter.</summary>
		 public static string MacroCycleRuleDescription
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroCycleRuleDescription",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Правило события</summary>
		 public static string MacroEventRule
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroEventRule",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Осуществляет управление правилами обработки событий. С помощью этого правила можно управлять действиями, которые должны производиться, при наступлении того или иного события. Параметры, которые судят о реакции системы на событие, задаются в окне свойств элемента Правила. Для того чтобы открыть окно свойств элемента Правила, необходимо активизировать соответствующий элемент на диаграмме и нажать клавишу F4 или выбрать пункт «Свойства» контекстного меню или воспользоваться комбинацией клавиш Alt+Enter.</summary>
		 public static string MacroEventRuleDescription
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroEventRuleDescription",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Генерация события</summary>
		 public static string MacroGenerateAlert
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroGenerateAlert",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Смысловая связка для условия</summary>
		 public static string MacroLink
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroLink",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Режим</summary>
		 public static string MacroMode
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroMode",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Всегда</summary>
		 public static string MacroModeAlways
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroModeAlways",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Никогда</summary>
		 public static string MacroModeNever
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroModeNever",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///По расписанию</summary>
		 public static string MacroModeTimeZone
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroModeTimeZone",_resourceCulture);
			 }		 
		 }

		 /// <summary>
		 ///Наименование элемента</summary>
		 public static string MacroName
		 {
			 get
			 {
			 	return ResourceManager.GetString("MacroName",_resourceCulture);
			 }		 
		 }
	}
}
