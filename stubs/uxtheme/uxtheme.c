/* Stand-in for the Windows visual-styles library uxtheme.dll, whose SetWindowTheme 053's CustomMonthCalendar calls as
   its window is made, to turn the calendar's visual style off so that its own colours are drawn; Mono's controls have
   no visual styles to turn off. Built by 053's project as libuxtheme.so, where Mono looks for "uxtheme.dll". */
int SetWindowTheme(void *hwnd, const void *subAppName, const void *subIdList)
{
    return 0; /* S_OK */
}
