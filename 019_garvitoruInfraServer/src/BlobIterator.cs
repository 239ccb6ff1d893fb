/*
 * Maps an IDL interface to .NET for IIOP.NET, letting clients read a remote blob's length, content
 * type, charset and byte ranges.
 */
using Ch.Elca.Iiop.Idl;


namespace garvito.ru.InfraServer {
  [InterfaceType(IdlTypeInterface.ConcreteInterface)]
  [RepositoryID("IDL:garvito.ru/InfraServer/BlobIterator:1.0")]
  public interface BlobIterator : Ch.Elca.Iiop.Idl.IIdlEntity {
    [FromIdlName("Destroy")]
    void Destroy();
    [FromIdlName("GetInfo")]
    void GetInfo(out long length, [WideChar(false)] [StringValue] out string contentType, [WideChar(false)] [StringValue] out string contentCharset);
    [FromIdlName("GetContent")]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.BlobIterator_package.InvalidParameter))]
    [return: IdlSequence(0L)]
    byte[] GetContent(long nOffset, long nLength);
  }
}
