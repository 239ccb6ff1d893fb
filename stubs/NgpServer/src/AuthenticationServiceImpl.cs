// Stand-in for the server's login service: checks the login and password against the stand-in's users and opens a
// session whose token the client sends on every later call (see SessionInterceptor).
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Grpc.Core;
using Google.Protobuf.WellKnownTypes;
using Norvivio.Bl.Auth;
using EAuthenticateCode = Norvivio.Bl.Auth.AuthenticateResponseEx.Types.EAuthenticateCode;

namespace NgpServer
{
    internal class AuthenticationServiceImpl : AuthenticationService.AuthenticationServiceBase
    {
        public const string TOKEN_NAME = "X-Cloud-Auth";
        private static readonly TimeSpan SessionLength = TimeSpan.FromHours(1);
        private readonly State _state;

        public AuthenticationServiceImpl(State state)
        {
            _state = state;
        }

        public override Task<AuthenticateResponseEx> AuthenticateEx(AuthenticateRequest request, ServerCallContext context)
        {
            lock (_state.Lock)
            {
                var user = _state.Security.Users.FirstOrDefault(u => string.Equals(u.Login, request.UserName, StringComparison.OrdinalIgnoreCase));
                if (user == null || !_state.Passwords.TryGetValue(user.Index, out var password) || password != request.Password)
                    return Task.FromResult(new AuthenticateResponseEx { ErrorCode = EAuthenticateCode.WrongCredentials });
                if (!user.Enabled)
                    return Task.FromResult(new AuthenticateResponseEx { ErrorCode = EAuthenticateCode.LockedByPolicy });
                return Task.FromResult(open(user.Index));
            }
        }

        public override Task<AuthenticateResponseEx> RenewSession(RenewSessionRequest request, ServerCallContext context)
        {
            return RenewSession2(request, context);
        }

        public override Task<AuthenticateResponseEx> RenewSession2(RenewSessionRequest request, ServerCallContext context)
        {
            var user = _state.SessionUser(context);
            lock (_state.Lock)
            {
                close(context);
                return Task.FromResult(open(user.Index));
            }
        }

        public override Task<Empty> CloseSession(CloseSessionRequest request, ServerCallContext context)
        {
            lock (_state.Lock)
                close(context);
            return Task.FromResult(new Empty());
        }

        private AuthenticateResponseEx open(string userIndex)
        {
            var token = Guid.NewGuid().ToString("N");
            _state.Sessions[token] = userIndex;
            var response = new AuthenticateResponseEx
            {
                ErrorCode = EAuthenticateCode.Success,
                UserId = userIndex,
                TokenName = TOKEN_NAME,
                TokenValue = token,
                ExpiresAt = DateTime.UtcNow.Add(SessionLength).ToString("yyyyMMdd'T'HHmmss.ffffff", CultureInfo.InvariantCulture),
                IsUnrestricted = _state.RolesOf(userIndex).Any(role => _state.Permissions.Permissions.TryGetValue(role, out var p)
                    && p.UnrestrictedAccess == Norvivio.Bl.Security.EUnrestrictedAccess.UnrestrictedAccessYes)
            };
            response.RolesIds.Add(_state.RolesOf(userIndex));
            return response;
        }

        private void close(ServerCallContext context)
        {
            foreach (var entry in context.RequestHeaders.Where(entry => !entry.IsBinary))
                _state.Sessions.Remove(entry.Value);
        }
    }
}
