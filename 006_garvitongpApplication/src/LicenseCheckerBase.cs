/*
 * Keeps a license lease from the CORBA license service alive for one application type. Start
 * builds an authentication string through the native InfraServer_IDL.dll calls, obtains the lease,
 * verifies the service's reply and arms a one-shot timer for the lease's ttl. Each timer callback
 * renews the lease, verifies again and re-arms; any failure there hands control to the subclass's
 * DoStop. Stop cancels the timer and releases the lease. All of them share m_info, the latest
 * lease, so Stop and renewal need a successful Start first.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using garvito.ngp.Common;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;
using garvito.ru.InfraServer.LicenseService_package;
namespace garvito.ngp.Application
{
    /// <summary>
    /// P/Invoke bindings for the native helpers. One is a client builder that accumulates strings
    /// and writes a result string into a caller's buffer. The other is a server verifier created
    /// from such a string, whose Finish returns zero on failure.
    /// </summary>
    public class LicenseFunctional
    {
        const string Infra_dll = "InfraServer_IDL.dll";
        [DllImport(Infra_dll)]
        public static extern IntPtr LS_ClientAuthBuilderCreate();

        [DllImport(Infra_dll)]
        public static extern void LS_ClientAuthBuilderAdd(IntPtr authBuilder,
            [In, MarshalAs(UnmanagedType.LPStr)] string data, uint dataLen);

        [DllImport(Infra_dll, CharSet = CharSet.Ansi)]
        public static extern void LS_ClientAuthBuilderFinish(IntPtr authBuilder,
            StringBuilder buf, uint bufLen);

        [DllImport(Infra_dll)]
        public static extern IntPtr LS_ServerAuthVerifierCreate(
            [MarshalAs(UnmanagedType.LPStr)] string authHash);

        [DllImport(Infra_dll)]
        public static extern void LS_ServerAuthVerifierAdd(IntPtr authVerifier,
            [In, MarshalAs(UnmanagedType.LPStr)] string data, uint dataLen);

        [DllImport(Infra_dll)]
        public static extern int LS_ServerAuthVerifierFinish(IntPtr authVerifier);
    }

    public abstract class LicenseCheckerBase
    {
        readonly private string m_appName;
        readonly private int m_count;
        private LicenseService m_licSvc;
        private Timer m_timer;
        LeaseInfo m_info;

        public LicenseCheckerBase(string appName, int count, LicenseService licSvc)
        {
            m_appName = appName;
            m_count = count;
            m_licSvc = licSvc;
            // Created without a schedule; SetTimer arms it after each successful lease call.
            m_timer = new Timer(HandleTimer);
        }

        public void Start()
        {
            // The auth string covers the method name, application name and count, in that order; a
            // zero handle means the native helper is unavailable.
            IntPtr authBuilder = LicenseFunctional.LS_ClientAuthBuilderCreate();
            if (IntPtr.Zero == authBuilder)
                throw new ApplicationException("LicenseCheckerBase.Start(): Authentication is not available");

            string methodName = "GetLease";
            LicenseFunctional.LS_ClientAuthBuilderAdd(authBuilder, methodName, (uint)methodName.Length);
            LicenseFunctional.LS_ClientAuthBuilderAdd(authBuilder, m_appName, (uint)m_appName.Length);
            string count = m_count.ToString();
            LicenseFunctional.LS_ClientAuthBuilderAdd(authBuilder, count, (uint)count.Length);

            StringBuilder builder = new StringBuilder(1024);
            // The buffer's capacity, 1024, is passed as its length.
            LicenseFunctional.LS_ClientAuthBuilderFinish(authBuilder, builder, (uint)builder.Capacity);
            string salt = builder.ToString();

            try
            {
                // salt is passed by ref: the service replaces it with the value that
                // CheckAuthentication then verifies.
                // A new lease: this node, no lease id yet, the application's type as the object type.
                m_info = m_licSvc.GetLease(Environment.MachineName, string.Empty, m_appName, m_count, ref salt);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("LicenseCheckerBase.Start(): Could not get initial lease: " + ex.Message);
            }

            // Verification uses the reply: the method name plus the returned lease's id and ttl,
            // checked against the salt the service sent back.
            if (!CheckAuthentication(salt, methodName))
                throw new ApplicationException("LicenseCheckerBase.Start(): Authentication check failed");

            SetTimer();
        }

        /// <summary>
        /// Disposes the timer first so no renewal is scheduled after release, then sends Release
        /// with an auth string over the method name, lease id and ttl. The reply salt is not
        /// checked here. m_info must already hold a lease, so Stop needs a successful Start.
        /// </summary>
        public void Stop()
        {
            m_timer.Dispose();

            IntPtr authBuilder = LicenseFunctional.LS_ClientAuthBuilderCreate();
            if (IntPtr.Zero == authBuilder)
                throw new ApplicationException("Authentication is not available");
            string methodName = "Release";
            LicenseFunctional.LS_ClientAuthBuilderAdd(authBuilder, methodName, (uint)methodName.Length);
            string guid = m_info.leaseId;
            LicenseFunctional.LS_ClientAuthBuilderAdd(authBuilder, guid, (uint)guid.Length);
            string ttl = m_info.ttl.ToString();
            LicenseFunctional.LS_ClientAuthBuilderAdd(authBuilder, ttl, (uint)ttl.Length);

            StringBuilder builder = new StringBuilder(1024);
            LicenseFunctional.LS_ClientAuthBuilderFinish(authBuilder, builder, (uint)builder.Capacity);
            string salt = builder.ToString();
            m_licSvc.Release(m_info, ref salt);
        }

        /// <summary>
        /// Timer callback, running on a thread-pool thread: renews the lease with an auth string
        /// over the current lease id and ttl, stores the new lease, verifies the reply and re-arms.
        /// Any exception, including a failed check, is logged and ends in DoStop without re-arming,
        /// so renewal stops for good.
        /// </summary>
        private void HandleTimer(object o)
        {
            try
            {
                IntPtr authBuilder = LicenseFunctional.LS_ClientAuthBuilderCreate();
                if (IntPtr.Zero == authBuilder)
                    throw new ApplicationException("Authentication is not available");
                string methodName = "UpdateLease";
                LicenseFunctional.LS_ClientAuthBuilderAdd(authBuilder, methodName, (uint)methodName.Length);
                string guid = m_info.leaseId;
                LicenseFunctional.LS_ClientAuthBuilderAdd(authBuilder, guid, (uint)guid.Length);
                string ttl = m_info.ttl.ToString();
                LicenseFunctional.LS_ClientAuthBuilderAdd(authBuilder, ttl, (uint)ttl.Length);

                StringBuilder builder = new StringBuilder(1024);
                LicenseFunctional.LS_ClientAuthBuilderFinish(authBuilder, builder, (uint)builder.Capacity);
                string salt = builder.ToString();
                // m_info is replaced before the check, so the verifier sees the renewed lease's id
                // and ttl.
                m_info = m_licSvc.UpdateLease(m_info, ref salt);
                if (!CheckAuthentication(salt, methodName))
                    throw new ApplicationException("Authentication check failed");
                SetTimer();
            }
            catch (Exception ex)
            {
                Utils.Log("Lease update failed by reason {0}", ex.ToString());
                DoStop();
            }
        }

        /// <summary>
        /// Returns false when the verifier cannot be created from the salt or when its Finish
        /// returns zero; fields are added as method name, lease id, ttl.
        /// </summary>
        private bool CheckAuthentication(string salt, string methodName)
        {
            IntPtr authVerifier = LicenseFunctional.LS_ServerAuthVerifierCreate(salt);
            if (IntPtr.Zero == authVerifier)
                return false;

            LicenseFunctional.LS_ServerAuthVerifierAdd(authVerifier, methodName, (uint)methodName.Length);
            string guid = m_info.leaseId;
            LicenseFunctional.LS_ServerAuthVerifierAdd(authVerifier, guid, (uint)guid.Length);
            string ttl = m_info.ttl.ToString();
            LicenseFunctional.LS_ServerAuthVerifierAdd(authVerifier, ttl, (uint) ttl.Length);
            if(0 == LicenseFunctional.LS_ServerAuthVerifierFinish(authVerifier))
                return false;
            return true;
        }

        private void SetTimer()
        {
            // ttl counts seconds: a ttl of 30 fires HandleTimer once after 30 s. A zero period
            // turns off repeating, so each renewal must re-arm explicitly.
            TimeSpan t = new TimeSpan(0, 0, m_info.ttl);
            m_timer.Change(t, TimeSpan.Zero);
        }
        /// <summary>
        /// Called when renewal fails, on the timer's thread.
        /// </summary>
        public abstract void DoStop();
    }
}
