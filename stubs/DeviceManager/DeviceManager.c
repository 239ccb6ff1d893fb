/* Stand-in for the device manager library (DeviceManager.dll) that 015's JoystickIpintDriver calls to find
   network control panels (joysticks). No panel is attached here: a search finds none. Built by 015's project as
   libDeviceManager.so. */
static int settings, handler, manager;

void *CreateDeviceManagerSettings(void *logger, int level) { return &settings; }
void DeleteDeviceManagerSettings(void *s) { }
void *GetDeviceManager(void *s, unsigned int loadType) { return &manager; }
void ReleaseDeviceManager(void) { }
void *CreateDeviceSearchHandler(void *onDeviceFound, void *onDone, void *onReportProgress, void *onFailed) { return &handler; }
void DeleteDeviceSearchHandler(void *h) { }
void IDeviceManager_StartSearch(void *h, int continuous) { }
void IDeviceManager_StopSearch(void) { }
