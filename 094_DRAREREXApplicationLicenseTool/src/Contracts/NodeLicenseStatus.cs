/*
 * Wraps one node's licence-key info response for display, exposing the node name, a localized
 * status text and an error text derived from that response.
 */
using Norvivio.Bl.License;
using DRAREREX.BusinessLayer.Utility;

namespace DRAREREX.Application.LicenseTool.Contracts
{
    public class NodeLicenseStatus
    {
        private readonly LicenseKeyInfoResponse _status;

        public NodeLicenseStatus(string node, LicenseKeyInfoResponse status)
        {
            this.Node = node;
            this._status = status;
        }

        private bool _isValid => this._status.LsStatus.IsValid();

        public string Node { get; private set; }

        public string Status => this._status.LsStatus.ToLocalizedString();

        /// <summary>
        /// A message on the response's Error wins; without one, a valid status gives an empty
        /// string and an invalid one repeats the localized status.
        /// </summary>
        public string Error
        {
            get
            {
                string error = this._status.Error?.Message;
                return error ?? (this._isValid ? "" : this.Status);
            }
        }

        public bool HasError => !this._isValid || this._status.Error != null;
    }
}
