namespace DRAREREX.Framework.UI.LocalizableResources
{
    public partial class StringResources
    {
        /// <summary>
        /// Ищет локализованную строку, аналогичную Next TimePicker.
        /// </summary>
        public static string HotKeyCommand_SelectNextTimePicker
        {
            // Each getter runs the lookup again on every read and caches nothing here, so a
            // culture change shows up on the next read. The key string must match the resource
            // entry name exactly, character for character, because the property name itself plays
            // no part in the lookup.
            get
            {
                // ResourceManager.GetString walks the culture fallback chain from _resourceCulture
                // to the neutral resources, and returns null only when no level has the key. When
                // _resourceCulture is null, the lookup uses the thread's current UI culture.
                return ResourceManager.GetString("HotKeyCommand_SelectNextTimePicker", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Select prev camera.
        /// </summary>
        public static string HotKeyCommand_SelectPrevCamera
        {
            // The property name and the key string are separate. Renaming the property alone keeps
            // the lookup working, but renaming only the key string returns null unless the
            // resource files are renamed too.
            get
            {
                // Callers that pass the result straight to a UI control should expect null when
                // the key is missing from every resource file in the fallback chain.
                return ResourceManager.GetString("HotKeyCommand_SelectPrevCamera", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Set previous camera as current.
        /// </summary>
        public static string HotKeyCommand_SelectPrevCamera_Description
        {
            // The _Description suffix marks a second entry for the same command. It is looked up
            // on its own, so a culture can translate the caption and fall back for the
            // description, or the other way round.
            get
            {
                // This key has no format placeholders, so the result can be shown as is, without
                // string.Format.
                return ResourceManager.GetString("HotKeyCommand_SelectPrevCamera_Description", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Previuos TimePicker.
        /// </summary>
        public static string HotKeyCommand_SelectPreviuosTimePicker
        {
            // The key keeps the spelling "Previuos" used by the property name. Both sides of the
            // lookup must keep that spelling, or the lookup returns null.
            get
            {
                // Spelling the key the conventional way would make it a different key, and the
                // lookup would then fall through every culture to null.
                return ResourceManager.GetString("HotKeyCommand_SelectPreviuosTimePicker", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Set alert resolution as Alarm.
        /// </summary>
        public static string HotKeyCommand_SetAlarmAlertResolution
        {
            // The three alert-resolution commands (Alarm, False Alarm, Warning) are separate keys.
            // Each one falls back on its own when a culture lacks it.
            get
            {
                return ResourceManager.GetString("HotKeyCommand_SetAlarmAlertResolution", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Set alert resolution as False Alarm.
        /// </summary>
        public static string HotKeyCommand_SetFalseAlertResolution
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommand_SetFalseAlertResolution", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Set map to 2D.
        /// </summary>
        public static string HotKeyCommand_SetMapTo2D
        {
            get
            {
                // The 2D and 3D map commands use different keys. Only the 3D one has a
                // _Description entry among these properties.
                return ResourceManager.GetString("HotKeyCommand_SetMapTo2D", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Set map to 3D.
        /// </summary>
        public static string HotKeyCommand_SetMapTo3D
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommand_SetMapTo3D", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Change map mode to 3D.
        /// </summary>
        public static string HotKeyCommand_SetMapTo3D_Description
        {
            get
            {
                // This description key is separate from HotKeyCommand_SetMapTo3D. Removing the
                // caption entry does not affect this lookup.
                return ResourceManager.GetString("HotKeyCommand_SetMapTo3D_Description", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Set alert resolution as Warning.
        /// </summary>
        public static string HotKeyCommand_SetWarningAlertResolution
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommand_SetWarningAlertResolution", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Current time caption.
        /// </summary>
        public static string HotKeyCommand_ShowCalendar
        {
            get
            {
                // The returned text comes only from the resource entry for this key. The property
                // name does not limit what the translation may say.
                return ResourceManager.GetString("HotKeyCommand_ShowCalendar", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Send camera to monitor.
        /// </summary>
        public static string HotKeyCommand_ShowCameraOnMonitor
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommand_ShowCameraOnMonitor", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Send layout to monitor.
        /// </summary>
        public static string HotKeyCommand_ShowLayoutOnMonitor
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommand_ShowLayoutOnMonitor", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Next fragment.
        /// </summary>
        public static string HotKeyCommand_ShowNextFragment
        {
            get
            {
                // The caption and the _Description entry for Next fragment are separate keys that
                // hold the same neutral text. Editing one does not change the other.
                return ResourceManager.GetString("HotKeyCommand_ShowNextFragment", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Next fragment.
        /// </summary>
        public static string HotKeyCommand_ShowNextFragment_Description
        {
            get
            {
                // Because the two entries are independent, a translation can give a longer
                // description here while keeping the short caption.
                return ResourceManager.GetString("HotKeyCommand_ShowNextFragment_Description", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Show next frame.
        /// </summary>
        public static string HotKeyCommand_ShowNextFrame
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommand_ShowNextFrame", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Show next frame for the current time compressor.
        /// </summary>
        public static string HotKeyCommand_ShowNextFrame_Description
        {
            get
            {
                // Description texts like this one are plain sentences with no {n} placeholders, so
                // passing them to string.Format would leave them unchanged.
                return ResourceManager.GetString("HotKeyCommand_ShowNextFrame_Description", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Previous fragment.
        /// </summary>
        public static string HotKeyCommand_ShowPreviousFragment
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommand_ShowPreviousFragment", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Previous fragment.
        /// </summary>
        public static string HotKeyCommand_ShowPreviousFragment_Description
        {
            get
            {
                // This is the mirror of HotKeyCommand_ShowNextFragment_Description. Both keys need
                // entries in every translated resource file to avoid falling back to the neutral
                // text.
                return ResourceManager.GetString("HotKeyCommand_ShowPreviousFragment_Description", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Show previous frame.
        /// </summary>
        public static string HotKeyCommand_ShowPreviousFrame
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommand_ShowPreviousFrame", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Show previous frame for the current time compressor.
        /// </summary>
        public static string HotKeyCommand_ShowPreviousFrame_Description
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommand_ShowPreviousFrame_Description", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Switch monitor to show selection.
        /// </summary>
        public static string HotKeyCommand_SwitchMonitorToShowSelection
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommand_SwitchMonitorToShowSelection", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Switch system to alert mode.
        /// </summary>
        public static string HotKeyCommand_SwitchToAlertMode
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommand_SwitchToAlertMode", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Switch to archive mode.
        /// </summary>
        public static string HotKeyCommand_SwitchToArchiveMode
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommand_SwitchToArchiveMode", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Switch to time compressor mode.
        /// </summary>
        public static string HotKeyCommand_SwitchToTimeCompressorMode
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommand_SwitchToTimeCompressorMode", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Events.
        /// </summary>
        public static string HotKeyCommandGroup_AlertResolution
        {
            get
            {
                // The HotKeyCommandGroup_ keys name the top-level command groups.
                // HotKeyCommandGroupSubtype_ keys name the subgroups and are separate entries,
                // even where the texts match, as with Common.
                return ResourceManager.GetString("HotKeyCommandGroup_AlertResolution", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Archive.
        /// </summary>
        public static string HotKeyCommandGroup_Archive
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommandGroup_Archive", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Common.
        /// </summary>
        public static string HotKeyCommandGroup_Global
        {
            get
            {
                // HotKeyCommandGroup_Global and HotKeyCommandGroupSubtype_Common hold the same
                // neutral text but stay separate keys. A translation may word them differently.
                return ResourceManager.GetString("HotKeyCommandGroup_Global", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную LiveVideo.
        /// </summary>
        public static string HotKeyCommandGroup_LiveVideo
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommandGroup_LiveVideo", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Time compressor.
        /// </summary>
        public static string HotKeyCommandGroup_TimeCompressor
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommandGroup_TimeCompressor", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Camera.
        /// </summary>
        public static string HotKeyCommandGroupSubtype_Camera
        {
            get
            {
                // The subtype keys (Camera, Common, Layout, Map, Telemetry) are read
                // independently. A missing one yields null only for that subtype.
                return ResourceManager.GetString("HotKeyCommandGroupSubtype_Camera", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Common.
        /// </summary>
        public static string HotKeyCommandGroupSubtype_Common
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommandGroupSubtype_Common", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Layout.
        /// </summary>
        public static string HotKeyCommandGroupSubtype_Layout
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommandGroupSubtype_Layout", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Map.
        /// </summary>
        public static string HotKeyCommandGroupSubtype_Map
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommandGroupSubtype_Map", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Telemetry.
        /// </summary>
        public static string HotKeyCommandGroupSubtype_Telemetry
        {
            get
            {
                return ResourceManager.GetString("HotKeyCommandGroupSubtype_Telemetry", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Native keyboard.
        /// </summary>
        public static string HotKeysDeviceDriverName_NativeKeyboard
        {
            get
            {
                // This is a driver display name looked up like any other text. The neutral entry
                // is the fallback when the current culture has no entry of its own.
                return ResourceManager.GetString("HotKeysDeviceDriverName_NativeKeyboard", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Горячие клавиши.
        /// </summary>
        public static string HotKeysSettingsEditor_Caption
        {
            get
            {
                // The HotKeysSettingsEditor_ texts below are stored in Russian in the neutral
                // entries. Cultures without their own resource file fall back to those Russian
                // texts.
                return ResourceManager.GetString("HotKeysSettingsEditor_Caption", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную В любое время работы системы доступны следующие группы команд.
        /// </summary>
        public static string HotKeysSettingsEditor_HeadInfoLabelText
        {
            get
            {
                return ResourceManager.GetString("HotKeysSettingsEditor_HeadInfoLabelText", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Группы команд.
        /// </summary>
        public static string HotKeysSettingsEditor_HotKeysGroupsFuncText
        {
            get
            {
                return ResourceManager.GetString("HotKeysSettingsEditor_HotKeysGroupsFuncText", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Группы команд:.
        /// </summary>
        public static string HotKeysSettingsEditor_HotKeysGroupsLblText
        {
            get
            {
                // This label text ends with a colon, unlike
                // HotKeysSettingsEditor_HotKeysGroupsFuncText, which has the same words. Callers
                // should not append another colon.
                return ResourceManager.GetString("HotKeysSettingsEditor_HotKeysGroupsLblText", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Клавиатуры:.
        /// </summary>
        public static string HotKeysSettingsEditor_KeyBoardsLblText
        {
            get
            {
                return ResourceManager.GetString("HotKeysSettingsEditor_KeyBoardsLblText", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Загрузить горячие клавиши из xml-файла....
        /// </summary>
        public static string HotKeysSettingsEditor_LoadHkConfigFromXmlText
        {
            get
            {
                // The trailing ellipsis belongs to the resource text, so callers building menu
                // items use it unchanged.
                return ResourceManager.GetString("HotKeysSettingsEditor_LoadHkConfigFromXmlText", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Сохранить горячие клавиши в xml-файл....
        /// </summary>
        public static string HotKeysSettingsEditor_SaveHkConfigToXmlText
        {
            get
            {
                return ResourceManager.GetString("HotKeysSettingsEditor_SaveHkConfigToXmlText", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную {0} час.
        /// </summary>
        public static string Hours1
        {
            get
            {
                // Hours1, Hours2 and Hours5 each hold one placeholder {0} for the number. Each
                // needs string.Format with at least one argument, or the {0} stays in the output.
                return ResourceManager.GetString("Hours1", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную {0} часа.
        /// </summary>
        public static string Hours2
        {
            get
            {
                // The three keys hold the Russian noun forms used with counts like 1, 2 and 5, for
                // example "21 час", "22 часа" and "25 часов". The caller picks the key, and this
                // getter only returns the pattern.
                return ResourceManager.GetString("Hours2", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную {0} часов.
        /// </summary>
        public static string Hours5
        {
            get
            {
                // Formatting this pattern with 5 gives "5 часов". Formatting it with no arguments
                // leaves "{0} часов", and string.Format with a null argument inserts an empty
                // string.
                return ResourceManager.GetString("Hours5", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Размер видеоизображений.
        /// </summary>
        public static string IconSizeSlider_Tooltip
        {
            get
            {
                return ResourceManager.GetString("IconSizeSlider_Tooltip", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную По возможности.
        /// </summary>
        public static string IfPossible
        {
            get
            {
                return ResourceManager.GetString("IfPossible", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную {0}: {1} x {2} ({3}).
        /// </summary>
        public static string ImageEvent_ToolTip_Text
        {
            get
            {
                // This pattern uses four placeholders, {0} to {3}. string.Format throws a
                // FormatException when it is given fewer than four arguments, so every caller must
                // supply all four.
                return ResourceManager.GetString("ImageEvent_ToolTip_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Save for the selected camera.
        /// </summary>
        public static string ImmersionMode_ApplyButton_ToolTip
        {
            get
            {
                // The three ImmersionMode_ tooltips are separate keys. Each falls back to its
                // neutral English text when the current culture lacks it.
                return ResourceManager.GetString("ImmersionMode_ApplyButton_ToolTip", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Return to multi-camera layout.
        /// </summary>
        public static string ImmersionMode_ExitButton_ToolTip
        {
            get
            {
                return ResourceManager.GetString("ImmersionMode_ExitButton_ToolTip", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Reset to factory settings.
        /// </summary>
        public static string ImmersionMode_ResetAdjustButton_ToolTip
        {
            get
            {
                return ResourceManager.GetString("ImmersionMode_ResetAdjustButton_ToolTip", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Импорт видеозема....
        /// </summary>
        public static string ImportPanel_ImportProgress
        {
            get
            {
                // The trailing ellipsis in this progress text is part of the resource value. The
                // related caption key ImportSettingsEditor_Caption holds the same words without
                // it.
                return ResourceManager.GetString("ImportPanel_ImportProgress", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Импорт видеозема.
        /// </summary>
        public static string ImportSettingsEditor_Caption
        {
            get
            {
                return ResourceManager.GetString("ImportSettingsEditor_Caption", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Настройки при импорте.
        /// </summary>
        public static string ImportSettingsEditor_VideoImportGroupBox
        {
            get
            {
                return ResourceManager.GetString("ImportSettingsEditor_VideoImportGroupBox", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Недостаточно пропускной способности.
        /// </summary>
        public static string InsufficientBandwidth
        {
            get
            {
                // This text has no placeholders. Any figure for bandwidth has to be shown beside
                // it, not formatted into it.
                return ResourceManager.GetString("InsufficientBandwidth", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Гб.
        /// </summary>
        public static string IntegerGigabytePostfix
        {
            get
            {
                // This is a unit suffix only. Callers add the number and any spacing themselves.
                return ResourceManager.GetString("IntegerGigabytePostfix", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Появление.
        /// </summary>
        public static string IntrusionAction_Appear
        {
            get
            {
                // The IntrusionAction_ keys are looked up one by one. An action whose key is
                // missing from every resource file yields null rather than its property name.
                return ResourceManager.GetString("IntrusionAction_Appear", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Движение в заданном направлении.
        /// </summary>
        public static string IntrusionAction_Direction
        {
            get
            {
                return ResourceManager.GetString("IntrusionAction_Direction", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Проникновение.
        /// </summary>
        public static string IntrusionAction_Enter
        {
            get
            {
                return ResourceManager.GetString("IntrusionAction_Enter", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Выход.
        /// </summary>
        public static string IntrusionAction_Exit
        {
            get
            {
                return ResourceManager.GetString("IntrusionAction_Exit", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Падение.
        /// </summary>
        public static string IntrusionAction_FallDown
        {
            get
            {
                return ResourceManager.GetString("IntrusionAction_FallDown", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Драка.
        /// </summary>
        public static string IntrusionAction_Fight
        {
            get
            {
                return ResourceManager.GetString("IntrusionAction_Fight", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Отклонение от траектории.
        /// </summary>
        public static string IntrusionAction_Loitering
        {
            get
            {
                // The key suffix Loitering and the stored text are looked up as given. The display
                // text comes only from the resource entry.
                return ResourceManager.GetString("IntrusionAction_Loitering", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Остановка.
        /// </summary>
        public static string IntrusionAction_Stay
        {
            get
            {
                return ResourceManager.GetString("IntrusionAction_Stay", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Велосипед.
        /// </summary>
        public static string IntrusionClassType_Bicycle
        {
            get
            {
                return ResourceManager.GetString("IntrusionClassType_Bicycle", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Автомобиль.
        /// </summary>
        public static string IntrusionClassType_Car
        {
            get
            {
                return ResourceManager.GetString("IntrusionClassType_Car", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Человек.
        /// </summary>
        public static string IntrusionClassType_Human
        {
            get
            {
                // IntrusionClassType_Human and IntrusionClassType_Person hold the same neutral
                // text under different keys. Merging them would break every lookup of the removed
                // key.
                return ResourceManager.GetString("IntrusionClassType_Human", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Человек.
        /// </summary>
        public static string IntrusionClassType_Person
        {
            get
            {
                // Because the two class types share a display text, the text alone cannot tell
                // Human and Person apart.
                return ResourceManager.GetString("IntrusionClassType_Person", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную ID оборудования группы уже существует.
        /// </summary>
        public static string IpDeviceDisplayIdValidator_DuplicateId
        {
            get
            {
                // This validator message has no placeholders. The duplicate value is not inserted
                // into the text.
                return ResourceManager.GetString("IpDeviceDisplayIdValidator_DuplicateId", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Ожидаемый формат ID: {0}..
        /// </summary>
        public static string IpDeviceDisplayIdValidator_WrongIdFormat
        {
            get
            {
                // This pattern has one placeholder {0} for the expected format. The doubled period
                // at the end of the summary is the period in the text followed by the period the
                // summary itself adds.
                return ResourceManager.GetString("IpDeviceDisplayIdValidator_WrongIdFormat", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную ddd.ddd.ddd..
        /// </summary>
        public static string IpFilter_Prefix
        {
            get
            {
                // The ddd groups are literal text shown to the user as a format hint. They are not
                // a pattern this getter checks against.
                return ResourceManager.GetString("IpFilter_Prefix", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную ddd.ddd.ddd.ddd - ddd.ddd.ddd.ddd.
        /// </summary>
        public static string IpFilter_Range
        {
            get
            {
                // This is also a literal hint text, showing the start and end of the range
                // separated by " - ".
                return ResourceManager.GetString("IpFilter_Range", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Глубина архива.
        /// </summary>
        public static string JournalSettingsEditor_ArchiveDepth
        {
            get
            {
                // The ArchiveDepth keys are a caption, a count label and a limit label. All are
                // separate entries and none takes arguments.
                return ResourceManager.GetString("JournalSettingsEditor_ArchiveDepth", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Просмотр глубины архива.
        /// </summary>
        public static string JournalSettingsEditor_ArchiveDepth_Caption
        {
            get
            {
                return ResourceManager.GetString("JournalSettingsEditor_ArchiveDepth_Caption", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Число событий.
        /// </summary>
        public static string JournalSettingsEditor_ArchiveDepth_Count
        {
            get
            {
                return ResourceManager.GetString("JournalSettingsEditor_ArchiveDepth_Count", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Ограничение глубины.
        /// </summary>
        public static string JournalSettingsEditor_ArchiveDepth_Limit
        {
            get
            {
                return ResourceManager.GetString("JournalSettingsEditor_ArchiveDepth_Limit", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Системный журнал.
        /// </summary>
        public static string JournalSettingsEditor_Caption
        {
            get
            {
                return ResourceManager.GetString("JournalSettingsEditor_Caption", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Удалять более старые записи, чем.
        /// </summary>
        public static string JournalSettingsEditor_CleanupPeriodLabel
        {
            get
            {
                // This label and JournalSettingsEditor_UnitOfCleanupPeriodLabel are read
                // separately. The unit text holds no number, so the caller places the value
                // between the two.
                return ResourceManager.GetString("JournalSettingsEditor_CleanupPeriodLabel", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Хранить записи, не старше.
        /// </summary>
        public static string JournalSettingsEditor_DepthOfStoringSystemJournalLabel
        {
            get
            {
                return ResourceManager.GetString("JournalSettingsEditor_DepthOfStoringSystemJournalLabel", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Хранить метаданные не старше.
        /// </summary>
        public static string JournalSettingsEditor_DepthOfStoringVmdaMetadataLabel
        {
            get
            {
                return ResourceManager.GetString("JournalSettingsEditor_DepthOfStoringVmdaMetadataLabel", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Настройки хранения системного журнала.
        /// </summary>
        public static string JournalSettingsEditor_SystemJournalStoringSettingsGroupBox
        {
            get
            {
                return ResourceManager.GetString("JournalSettingsEditor_SystemJournalStoringSettingsGroupBox", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Дней.
        /// </summary>
        public static string JournalSettingsEditor_UnitOfCleanupPeriodLabel
        {
            get
            {
                // The two Unit...Label keys hold the same text but are separate entries, so
                // changing one translation does not change the other.
                return ResourceManager.GetString("JournalSettingsEditor_UnitOfCleanupPeriodLabel", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Дней.
        /// </summary>
        public static string JournalSettingsEditor_UnitOfStoringSystemJournalLabel
        {
            get
            {
                return ResourceManager.GetString("JournalSettingsEditor_UnitOfStoringSystemJournalLabel", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Расположение архива метаданных.
        /// </summary>
        public static string JournalSettingsEditor_VmdaMetadataPath
        {
            get
            {
                return ResourceManager.GetString("JournalSettingsEditor_VmdaMetadataPath", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Пароль.
        /// </summary>
        public static string JournalSettingsEditor_VmdaMetadataPathPassword
        {
            get
            {
                // This returns only the label caption. The value typed next to it is handled
                // elsewhere.
                return ResourceManager.GetString("JournalSettingsEditor_VmdaMetadataPathPassword", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Имя пользователя.
        /// </summary>
        public static string JournalSettingsEditor_VmdaMetadataPathUsername
        {
            get
            {
                return ResourceManager.GetString("JournalSettingsEditor_VmdaMetadataPathUsername", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Настройки хранения метаданных VMDA.
        /// </summary>
        public static string JournalSettingsEditor_VmdaMetadataStoringSettingsGroupBox
        {
            get
            {
                return ResourceManager.GetString("JournalSettingsEditor_VmdaMetadataStoringSettingsGroupBox", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Указанное имя нельзя использовать в качестве имени пользователя..
        /// </summary>
        public static string KoreaGovUserAccountPolicy_ForbiddenUserName
        {
            get
            {
                // The KoreaGovUserAccountPolicy_ texts are message strings with no placeholders.
                // The rule that failed decides which key is read, not any argument.
                return ResourceManager.GetString("KoreaGovUserAccountPolicy_ForbiddenUserName", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Недопустимый формат имени пользователя.
        /// </summary>
        public static string KoreaGovUserAccountPolicy_IncorreсtUserName
        {
            get
            {
                // The key string has to be kept exactly as written here, character for character.
                // A key that looks the same but uses different code points is a different key to
                // ResourceManager, and the lookup returns null.
                return ResourceManager.GetString("KoreaGovUserAccountPolicy_IncorreсtUserName", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Пароль слишком короткий.
        /// </summary>
        public static string KoreaGovUserAccountPolicy_InsufficientPasswordLength
        {
            get
            {
                // This message does not include the required length. Showing that number is up to
                // the caller.
                return ResourceManager.GetString("KoreaGovUserAccountPolicy_InsufficientPasswordLength", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Пароль должен содержать числовые символы..
        /// </summary>
        public static string KoreaGovUserAccountPolicy_PasswordRuleDigits
        {
            get
            {
                return ResourceManager.GetString("KoreaGovUserAccountPolicy_PasswordRuleDigits", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Пароль должен содержать строчные буквы..
        /// </summary>
        public static string KoreaGovUserAccountPolicy_PasswordRuleLowercaseLetters
        {
            get
            {
                return ResourceManager.GetString("KoreaGovUserAccountPolicy_PasswordRuleLowercaseLetters", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Пароль не соответствует требованиям..
        /// </summary>
        public static string KoreaGovUserAccountPolicy_PasswordRuleMismatch
        {
            get
            {
                // Unlike the specific rule messages around it, this one reports a mismatch without
                // naming which rule failed.
                return ResourceManager.GetString("KoreaGovUserAccountPolicy_PasswordRuleMismatch", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Пароль должен содержать специальные символы..
        /// </summary>
        public static string KoreaGovUserAccountPolicy_PasswordRuleSpecials
        {
            get
            {
                return ResourceManager.GetString("KoreaGovUserAccountPolicy_PasswordRuleSpecials", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Пароль должен удовлетворять всем из следующих условий:.
        /// </summary>
        public static string KoreaGovUserAccountPolicy_PasswordRulesRequired
        {
            get
            {
                // This text ends with a colon and introduces a list. The individual
                // PasswordRule... texts are meant to follow it, each as a separate entry.
                return ResourceManager.GetString("KoreaGovUserAccountPolicy_PasswordRulesRequired", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Пароль должен содержать заглавные буквы..
        /// </summary>
        public static string KoreaGovUserAccountPolicy_PasswordRuleUppercaseLetters
        {
            get
            {
                return ResourceManager.GetString("KoreaGovUserAccountPolicy_PasswordRuleUppercaseLetters", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Пароль слишком похож на предыдущий.
        /// </summary>
        public static string KoreaGovUserAccountPolicy_PreviousPasswordMatch
        {
            get
            {
                // This text has no placeholder, so neither password value is put into the message.
                return ResourceManager.GetString("KoreaGovUserAccountPolicy_PreviousPasswordMatch", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Нажмите для просмотра архива.
        /// </summary>
        public static string LayoutButtonArchive_TooltipText
        {
            get
            {
                return ResourceManager.GetString("LayoutButtonArchive_TooltipText", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Сохранить изменения в схему и раскладку?.
        /// </summary>
        public static string LayoutSelectorController_ConfirmationToSaveMapAndLayout
        {
            get
            {
                // This is a question text. The answer choices shown with it come from elsewhere,
                // not from this key.
                return ResourceManager.GetString("LayoutSelectorController_ConfirmationToSaveMapAndLayout", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Broadcast the layout switch to monitors.
        /// </summary>
        public static string LayoutSelectorController_TurnOffBroadcasting
        {
            get
            {
                // The text returned is whatever the resource entry under this exact key holds.
                // Code that switches on broadcasting state should read the key that matches the
                // text it wants to show, not go by the property name.
                return ResourceManager.GetString("LayoutSelectorController_TurnOffBroadcasting", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Do not synchronize with monitors.
        /// </summary>
        public static string LayoutSelectorController_TurnOnBroadcasting
        {
            get
            {
                // The same applies here. The shown neutral text belongs to this key, whatever the
                // property name suggests.
                return ResourceManager.GetString("LayoutSelectorController_TurnOnBroadcasting", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Тревожные камеры.
        /// </summary>
        public static string LayoutSelectorView_AlarmedCameras
        {
            get
            {
                return ResourceManager.GetString("LayoutSelectorView_AlarmedCameras", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Меню раскладки.
        /// </summary>
        public static string LayoutSelectorView_DropDownMacroMenuButton_ToolTipTitle
        {
            get
            {
                // The macro menu button and the plain menu button have separate tooltip title
                // keys. Their texts differ.
                return ResourceManager.GetString("LayoutSelectorView_DropDownMacroMenuButton_ToolTipTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Кликните, чтобы развернуть меню.
        /// </summary>
        public static string LayoutSelectorView_DropDownMenuButton_ToolTipTitle
        {
            get
            {
                // The open and close tooltips are separate keys, DropDownMenuButton and
                // DropDownMenuButtonClose. A caller toggling the menu must switch between the two.
                return ResourceManager.GetString("LayoutSelectorView_DropDownMenuButton_ToolTipTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Нажмите, чтобы свернуть меню.
        /// </summary>
        public static string LayoutSelectorView_DropDownMenuButtonClose_ToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("LayoutSelectorView_DropDownMenuButtonClose_ToolTipTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Динамические раскладки.
        /// </summary>
        public static string LayoutSelectorView_DynamicLayout
        {
            get
            {
                return ResourceManager.GetString("LayoutSelectorView_DynamicLayout", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Отмеченные камеры.
        /// </summary>
        public static string LayoutSelectorView_MarkedCameras
        {
            get
            {
                return ResourceManager.GetString("LayoutSelectorView_MarkedCameras", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную ID:.
        /// </summary>
        public static string LayoutSelectorView_Thumbnail_ToolTipID
        {
            get
            {
                // The Thumbnail_ tooltip texts are field labels ending in a colon. Callers append
                // the value after them.
                return ResourceManager.GetString("LayoutSelectorView_Thumbnail_ToolTipID", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Схема:.
        /// </summary>
        public static string LayoutSelectorView_Thumbnail_ToolTipMapName
        {
            get
            {
                return ResourceManager.GetString("LayoutSelectorView_Thumbnail_ToolTipMapName", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Владелец:.
        /// </summary>
        public static string LayoutSelectorView_Thumbnail_ToolTipOwner
        {
            get
            {
                return ResourceManager.GetString("LayoutSelectorView_Thumbnail_ToolTipOwner", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Название:.
        /// </summary>
        public static string LayoutSelectorView_Thumbnail_ToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("LayoutSelectorView_Thumbnail_ToolTipTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Группы камер:.
        /// </summary>
        public static string LayoutSelectorView_Thumbnail_VideocameraGroups
        {
            get
            {
                return ResourceManager.GetString("LayoutSelectorView_Thumbnail_VideocameraGroups", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную По имени.
        /// </summary>
        public static string LayoutSortMode_ByName
        {
            get
            {
                // The LayoutSortMode_ keys give the display names for the two sort modes shown
                // here, by name and custom.
                return ResourceManager.GetString("LayoutSortMode_ByName", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Пользовательский.
        /// </summary>
        public static string LayoutSortMode_Custom
        {
            get
            {
                return ResourceManager.GetString("LayoutSortMode_Custom", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную  Автосинхронизация:.
        /// </summary>
        public static string LdapCatalogsAutoSyncSettingsEditor_AutoSyncCaptionLabel
        {
            get
            {
                // The neutral text of this key starts with a space. Callers that trim the text or
                // add padding change how the label lines up.
                return ResourceManager.GetString("LdapCatalogsAutoSyncSettingsEditor_AutoSyncCaptionLabel", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Период автоматической синхронизации:.
        /// </summary>
        public static string LdapCatalogsAutoSyncSettingsEditor_AutoSyncPeriodLabel
        {
            get
            {
                // These auto-sync labels end with a colon and hold no value. The period, the time
                // and the state are shown beside them by the caller.
                return ResourceManager.GetString("LdapCatalogsAutoSyncSettingsEditor_AutoSyncPeriodLabel", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Последняя синхронизация:.
        /// </summary>
        public static string LdapCatalogsAutoSyncSettingsEditor_LastSyncLabel
        {
            get
            {
                return ResourceManager.GetString("LdapCatalogsAutoSyncSettingsEditor_LastSyncLabel", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Сервер:.
        /// </summary>
        public static string LdapCatalogsAutoSyncSettingsEditor_ServerLabel
        {
            get
            {
                return ResourceManager.GetString("LdapCatalogsAutoSyncSettingsEditor_ServerLabel", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Состояние:.
        /// </summary>
        public static string LdapCatalogsAutoSyncSettingsEditor_StatusCaptionLabel
        {
            get
            {
                return ResourceManager.GetString("LdapCatalogsAutoSyncSettingsEditor_StatusCaptionLabel", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Настройки пользователей.
        /// </summary>
        public static string LdapLoginEditor_GroupBox
        {
            get
            {
                return ResourceManager.GetString("LdapLoginEditor_GroupBox", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Новый LDAP.
        /// </summary>
        public static string LdapProvider_DefaultLdapNamePrefix
        {
            get
            {
                // This is a prefix only. Any number or suffix that tells default names apart is
                // added by the caller.
                return ResourceManager.GetString("LdapProvider_DefaultLdapNamePrefix", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную LDAP с таким именем {0} уже существует.
        /// </summary>
        public static string LdapProvider_LdapAlreadyExistsFormat
        {
            get
            {
                // This pattern has one placeholder {0} for the LDAP name. string.Format needs at
                // least one argument for it.
                return ResourceManager.GetString("LdapProvider_LdapAlreadyExistsFormat", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Введите имя LDAP.
        /// </summary>
        public static string LdapProvider_LdapNameIsEmpty
        {
            get
            {
                // This message takes no arguments and is shown as is when the name is empty.
                return ResourceManager.GetString("LdapProvider_LdapNameIsEmpty", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Базовый DN:.
        /// </summary>
        public static string LdapSettingsPanel_BaseDn
        {
            get
            {
                return ResourceManager.GetString("LdapSettingsPanel_BaseDn", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Ошибка подключения:.
        /// </summary>
        public static string LdapSettingsPanel_Connection_Failed
        {
            get
            {
                // This text ends with a colon. The failure details are meant to be appended after
                // it.
                return ResourceManager.GetString("LdapSettingsPanel_Connection_Failed", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Атрибут DN:.
        /// </summary>
        public static string LdapSettingsPanel_DnAttribute
        {
            get
            {
                return ResourceManager.GetString("LdapSettingsPanel_DnAttribute", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Ошибка.
        /// </summary>
        public static string LdapSettingsPanel_ErrorColumn
        {
            get
            {
                // The ErrorColumn and ErrorDescriptionColumn keys are column headers, looked up
                // separately.
                return ResourceManager.GetString("LdapSettingsPanel_ErrorColumn", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Описание ошибки.
        /// </summary>
        public static string LdapSettingsPanel_ErrorDescriptionColumn
        {
            get
            {
                return ResourceManager.GetString("LdapSettingsPanel_ErrorDescriptionColumn", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Фильтр поиска групп:.
        /// </summary>
        public static string LdapSettingsPanel_FilterGroupSearch
        {
            get
            {
                return ResourceManager.GetString("LdapSettingsPanel_FilterGroupSearch", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Фильтр  поиска:.
        /// </summary>
        public static string LdapSettingsPanel_FilterSearch
        {
            get
            {
                // The neutral text of this key has two spaces between its words. Comparing it
                // against another string must keep both spaces.
                return ResourceManager.GetString("LdapSettingsPanel_FilterSearch", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Фильтр настроек:.
        /// </summary>
        public static string LdapSettingsPanel_FilterSettings
        {
            get
            {
                return ResourceManager.GetString("LdapSettingsPanel_FilterSettings", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Ошибка при поиске групп.
        /// </summary>
        public static string LdapSettingsPanel_GroupSearchFailed
        {
            get
            {
                return ResourceManager.GetString("LdapSettingsPanel_GroupSearchFailed", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Подключение LDAP.
        /// </summary>
        public static string LdapSettingsPanel_LdapConnection
        {
            get
            {
                return ResourceManager.GetString("LdapSettingsPanel_LdapConnection", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Атрибут для логина:.
        /// </summary>
        public static string LdapSettingsPanel_LoginAttribute
        {
            get
            {
                return ResourceManager.GetString("LdapSettingsPanel_LoginAttribute", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Начать синхронизацию.
        /// </summary>
        public static string LdapSettingsPanel_ManualSyncStart
        {
            get
            {
                return ResourceManager.GetString("LdapSettingsPanel_ManualSyncStart", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Остановить синхронизацию.
        /// </summary>
        public static string LdapSettingsPanel_ManualSyncStop
        {
            get
            {
                // The start and stop sync captions are separate keys. A caller toggling the button
                // reads one or the other.
                return ResourceManager.GetString("LdapSettingsPanel_ManualSyncStop", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Имя:.
        /// </summary>
        public static string LdapSettingsPanel_Name
        {
            get
            {
                return ResourceManager.GetString("LdapSettingsPanel_Name", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Пароль:.
        /// </summary>
        public static string LdapSettingsPanel_Password
        {
            get
            {
                return ResourceManager.GetString("LdapSettingsPanel_Password", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Порт:.
        /// </summary>
        public static string LdapSettingsPanel_Port
        {
            get
            {
                return ResourceManager.GetString("LdapSettingsPanel_Port", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Роль для автоматически создаваемого пользователя:.
        /// </summary>
        public static string LdapSettingsPanel_RoleForUserAutocreate
        {
            get
            {
                return ResourceManager.GetString("LdapSettingsPanel_RoleForUserAutocreate", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Режим поиска:.
        /// </summary>
        public static string LdapSettingsPanel_SearchMode
        {
            get
            {
                return ResourceManager.GetString("LdapSettingsPanel_SearchMode", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Ответ сервера:.
        /// </summary>
        public static string LdapSettingsPanel_ServerAsnwer
        {
            get
            {
                // The key keeps the spelling "Asnwer" used by the property name. The resource
                // entry must use the same spelling, or the lookup returns null.
                return ResourceManager.GetString("LdapSettingsPanel_ServerAsnwer", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную IP адрес или имя:.
        /// </summary>
        public static string LdapSettingsPanel_ServerName
        {
            get
            {
                // This is a label only. Whatever address or name the user enters is not checked by
                // this getter.
                return ResourceManager.GetString("LdapSettingsPanel_ServerName", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Шаблоны:.
        /// </summary>
        public static string LdapSettingsPanel_Templates
        {
            get
            {
                return ResourceManager.GetString("LdapSettingsPanel_Templates", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Проверить соединение.
        /// </summary>
        public static string LdapSettingsPanel_TestConnection
        {
            get
            {
                return ResourceManager.GetString("LdapSettingsPanel_TestConnection", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Соединение успешно выполнено.
        /// </summary>
        public static string LdapSettingsPanel_TestConnection_Successful
        {
            get
            {
                // This is a fixed success text with no placeholders. The server's reply is shown
                // through LdapSettingsPanel_ServerAsnwer instead.
                return ResourceManager.GetString("LdapSettingsPanel_TestConnection_Successful", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Пользователь:.
        /// </summary>
        public static string LdapSettingsPanel_User
        {
            get
            {
                return ResourceManager.GetString("LdapSettingsPanel_User", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Использовать SSL:.
        /// </summary>
        public static string LdapSettingsPanel_UseSsl
        {
            get
            {
                return ResourceManager.GetString("LdapSettingsPanel_UseSsl", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Не удалось получить информацию о соответствии ограничениям лицензии на объем архива.
        /// </summary>
        public static string LicenseChecking_ErrorWhileCheckingLicensedSizeOfArchives
        {
            get
            {
                // This text has no placeholders. No archive size or limit is formatted into it.
                return ResourceManager.GetString("LicenseChecking_ErrorWhileCheckingLicensedSizeOfArchives", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную В системе обнаружены архивы объем которых превышает ограничения лицензии.
        ///Артефакты будут удалены в соответствии с установленным правилом..
        /// </summary>
        public static string LicenseChecking_ExceedingLicensedSizeOfArchives_NotificationText
        {
            // The neutral text of this key spans two lines. The line break is part of the resource
            // value, so a single-line control may show only the first line.
            get
            {
                return ResourceManager.GetString("LicenseChecking_ExceedingLicensedSizeOfArchives_NotificationText", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Превышение лицензионных ограничений!.
        /// </summary>
        public static string LicenseChecking_ExceedingLicenseRestrictions_NotificationText
        {
            get
            {
                // The notification title and text are separate keys, and both take no arguments.
                return ResourceManager.GetString("LicenseChecking_ExceedingLicenseRestrictions_NotificationText", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Внимание!.
        /// </summary>
        public static string LicenseChecking_ExceedingLicenseRestrictions_NotificationTitle
        {
            get
            {
                return ResourceManager.GetString("LicenseChecking_ExceedingLicenseRestrictions_NotificationTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Неверное состояние лицензии.
        /// </summary>
        public static string LicenseChecking_InvalidLicenseState
        {
            get
            {
                return ResourceManager.GetString("LicenseChecking_InvalidLicenseState", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную ObvetixNext Enterprise.
        /// </summary>
        public static string LicenseChecking_ProductTypeName_ObvetixNextEnterprise
        {
            get
            {
                // Product names are stored as resources and looked up like any other text. The
                // fallback is the neutral value when the current culture has no entry of its own.
                return ResourceManager.GetString("LicenseChecking_ProductTypeName_ObvetixNextEnterprise", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную ObvetixNext Pro.
        /// </summary>
        public static string LicenseChecking_ProductTypeName_ObvetixNextPro
        {
            get
            {
                return ResourceManager.GetString("LicenseChecking_ProductTypeName_ObvetixNextPro", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Бесплатная версия.
        /// </summary>
        public static string LicenseChecking_ProductTypeName_FreeVersion
        {
            get
            {
                return ResourceManager.GetString("LicenseChecking_ProductTypeName_FreeVersion", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Обнаружение оставленных предметов.
        /// </summary>
        public static string LicenseFeatureType_AbandonedObject_norvivio
        {
            get
            {
                // The _norvivio and _vi keys hold the same neutral text but are separate entries.
                // Code that chooses between them has to pick by key, because the texts do not tell
                // them apart.
                return ResourceManager.GetString("LicenseFeatureType_AbandonedObject_norvivio", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Обнаружение оставленных предметов.
        /// </summary>
        public static string LicenseFeatureType_AbandonedObject_vi
        {
            get
            {
                return ResourceManager.GetString("LicenseFeatureType_AbandonedObject_vi", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Обнаружение оставленных предметов (на улице).
        /// </summary>
        public static string LicenseFeatureType_AbandonedObjectStreet_vi
        {
            get
            {
                // The Street variant is its own key with a longer text. It does not build on
                // LicenseFeatureType_AbandonedObject_vi.
                return ResourceManager.GetString("LicenseFeatureType_AbandonedObjectStreet_vi", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Оболочка оборудования контроля доступа.
        /// </summary>
        public static string LicenseFeatureType_ACFAAccessManager
        {
            get
            {
                // The four ACFA keys (AccessManager, Fence, Reader and Sensor) share one neutral
                // text. The shown text alone cannot tell the features apart, so only the key
                // distinguishes them.
                return ResourceManager.GetString("LicenseFeatureType_ACFAAccessManager", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Оболочка оборудования контроля доступа.
        /// </summary>
        public static string LicenseFeatureType_ACFAFence
        {
            get
            {
                return ResourceManager.GetString("LicenseFeatureType_ACFAFence", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Оболочка оборудования контроля доступа.
        /// </summary>
        public static string LicenseFeatureType_ACFAReader
        {
            get
            {
                return ResourceManager.GetString("LicenseFeatureType_ACFAReader", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Оболочка оборудования контроля доступа.
        /// </summary>
        public static string LicenseFeatureType_ACFASensor
        {
            get
            {
                return ResourceManager.GetString("LicenseFeatureType_ACFASensor", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Оболочка событий ИТ-оборудования.
        /// </summary>
        public static string LicenseFeatureType_AgentOfControl
        {
            get
            {
                // This key holds its own text, not the shared ACFA one, even though it sits in the
                // same family of feature names.
                return ResourceManager.GetString("LicenseFeatureType_AgentOfControl", _resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, аналогичную Пересечения границ.
        /// </summary>
        public static string LicenseFeatureType_Areacrossing_vi
        {
            get
            {
                // This key ends in _vi like the abandoned-object keys. The suffix is simply part
                // of the key name and must match the resource entry exactly.
                return ResourceManager.GetString("LicenseFeatureType_Areacrossing_vi", _resourceCulture);
            }
        }
    }
}
