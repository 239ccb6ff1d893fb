using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.Application.LicenseTool.Contracts
{
    /// <summary>
    /// The system types an activation request names (its goodsSystemType attribute): product type numbers, as the
    /// licence-utility mode page sets them (10 for activation, 12 for the start modes).
    /// </summary>
    internal static class SystemType
    {
        public const int XProtect = (int)ProductType.PtObvetixNextPro;
        public const int XProtectCorporate = (int)ProductType.PtObvetixNextEnterprise;
        public const int Obvetix = (int)ProductType.PtObvetixNextFree;
    }
}
