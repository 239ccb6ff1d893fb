/* Stand-in for the native InfraServer_IDL.dll whose LS_* functions sign the licence service requests of 006's
   LicenseCheckerBase and check the service's answers; the library can't be had here. Built as libInfraServer_IDL.so
   beside garvito.ngp.Application.exe, where Mono looks for "InfraServer_IDL.dll". A request goes out with an empty
   signature, so the licence service is asked (and refuses); no answer of the service passes the check. */
#include <stddef.h>

static int handle;

void *LS_ClientAuthBuilderCreate(void) { return &handle; }
void LS_ClientAuthBuilderAdd(void *builder, const char *data, unsigned int length) { }
void LS_ClientAuthBuilderFinish(void *builder, char *buffer, unsigned int length) { if (length > 0) buffer[0] = 0; }
void *LS_ServerAuthVerifierCreate(const char *hash) { return &handle; }
void LS_ServerAuthVerifierAdd(void *verifier, const char *data, unsigned int length) { }
int LS_ServerAuthVerifierFinish(void *verifier) { return 0; }
