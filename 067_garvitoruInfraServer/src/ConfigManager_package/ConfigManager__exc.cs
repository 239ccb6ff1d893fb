using Ch.Elca.Iiop.Idl;

namespace garvito.ru.InfraServer.ConfigManager_package {
}
