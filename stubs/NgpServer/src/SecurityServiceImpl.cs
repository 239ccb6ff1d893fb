// Stand-in for the server's security service: roles, users and their passwords, the roles' global permissions and
// the password policies, as the stand-in keeps them (State); the client's changes are kept.
using System;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Norvivio.Bl.Security;

namespace NgpServer
{
    internal class SecurityServiceImpl : SecurityService.SecurityServiceBase
    {
        private readonly State _state;

        public SecurityServiceImpl(State state)
        {
            _state = state;
        }

        public override Task<ListConfigResponse> ListConfig(ListConfigRequest request, ServerCallContext context)
        {
            lock (_state.Lock)
                return Task.FromResult(_state.Security.Clone());
        }

        public override Task<ListRolesResponse> ListRoles(ListRolesRequest request, ServerCallContext context)
        {
            lock (_state.Lock)
                return Task.FromResult(new ListRolesResponse { Roles = { _state.Security.Roles } });
        }

        public override Task<ListUsersResponse> ListUsers(ListUsersRequest request, ServerCallContext context)
        {
            lock (_state.Lock)
            {
                var assignments = _state.Security.UserAssignments.Where(a => request.RoleIds.Count == 0 || request.RoleIds.Contains(a.RoleId)).ToList();
                var users = _state.Security.Users.Where(u => request.RoleIds.Count == 0 || assignments.Any(a => a.UserId == u.Index));
                return Task.FromResult(new ListUsersResponse { Users = { users }, UserAssignments = { assignments } });
            }
        }

        public override Task<GetRestrictedConfigResponse> GetRestrictedConfig(GetRestrictedConfigRequest request, ServerCallContext context)
        {
            var user = _state.SessionUser(context);
            lock (_state.Lock)
            {
                var roles = _state.RolesOf(user.Index).ToList();
                return Task.FromResult(new GetRestrictedConfigResponse
                {
                    CurrentUser = user,
                    CurrentRoles = { _state.Security.Roles.Where(r => roles.Contains(r.Index)) },
                    AllRoles = { _state.Security.Roles.Select(r => new RoleMeta { Index = r.Index, Name = r.Name }) },
                    AllUsers = { _state.Security.Users.Select(u => new UserMeta { Index = u.Index, Login = u.Login }) },
                    PwdPolicy = { _state.Security.PwdPolicy }
                });
            }
        }

        public override Task<GetPoliciesResponse> GetPolicies(GetPoliciesRequest request, ServerCallContext context)
        {
            lock (_state.Lock)
                return Task.FromResult(new GetPoliciesResponse { PwdPolicy = { _state.Security.PwdPolicy }, IpFilters = { _state.Security.IpFilters } });
        }

        public override Task<ListGlobalPermissionsResponse> ListGlobalPermissions(ListGlobalPermissionsRequest request, ServerCallContext context)
        {
            lock (_state.Lock)
                return Task.FromResult(permissions(role => request.RoleIds.Count == 0 || request.RoleIds.Contains(role)));
        }

        public override Task<ListUserGlobalPermissionsResponse> ListUserGlobalPermissions(Empty request, ServerCallContext context)
        {
            var user = _state.SessionUser(context);
            lock (_state.Lock)
            {
                var roles = _state.RolesOf(user.Index).ToList();
                return Task.FromResult(new ListUserGlobalPermissionsResponse { Permissions = { permissions(roles.Contains).Permissions } });
            }
        }

        public override Task<SetGlobalPermissionsResponse> SetGlobalPermissions(SetGlobalPermissionsRequest request, ServerCallContext context)
        {
            lock (_state.Lock)
                foreach (var permissions in request.Permissions)
                    _state.Permissions.Permissions[permissions.Key] = permissions.Value;
            return Task.FromResult(new SetGlobalPermissionsResponse());
        }

        public override Task<ChangeConfigResponse> ChangeConfig(ChangeConfigRequest request, ServerCallContext context)
        {
            _state.ApplySecurityChange(request);
            return Task.FromResult(new ChangeConfigResponse());
        }

        /// <summary>NOT_UNIQUE when the password is the user's present one.</summary>
        public override Task<CheckPasswordResponse> CheckPassword(CheckPasswordRequest request, ServerCallContext context)
        {
            lock (_state.Lock)
                return Task.FromResult(new CheckPasswordResponse
                {
                    Result = _state.Passwords.TryGetValue(request.UserId, out var password) && password == request.Password
                        ? CheckPasswordResponse.Types.EResult.NotUnique
                        : CheckPasswordResponse.Types.EResult.Ok
                });
        }

        public override Task<ChangePasswordResponse> ChangePassword(ChangePasswordRequest request, ServerCallContext context)
        {
            var user = _state.SessionUser(context);
            lock (_state.Lock)
            {
                if (_state.Passwords.TryGetValue(user.Index, out var password) && password == request.Password)
                    return Task.FromResult(new ChangePasswordResponse { Result = ChangePasswordResponse.Types.EResult.NotUniquePassword });
                _state.Passwords[user.Index] = request.Password;
                return Task.FromResult(new ChangePasswordResponse { Result = ChangePasswordResponse.Types.EResult.Ok });
            }
        }

        public override Task<ChangeLoginResponse> ChangeLogin(ChangeLoginRequest request, ServerCallContext context)
        {
            var user = _state.SessionUser(context);
            lock (_state.Lock)
            {
                if (_state.Security.Users.Any(u => u != user && string.Equals(u.Login, request.Login, StringComparison.OrdinalIgnoreCase)))
                    return Task.FromResult(new ChangeLoginResponse { Result = ChangeLoginResponse.Types.EResult.NotUniqueLogin });
                user.Login = request.Login;
                return Task.FromResult(new ChangeLoginResponse { Result = ChangeLoginResponse.Types.EResult.Ok });
            }
        }

        private ListGlobalPermissionsResponse permissions(Func<string, bool> role)
        {
            return new ListGlobalPermissionsResponse
            {
                Permissions = { _state.Permissions.Permissions.Where(p => role(p.Key)).ToDictionary(p => p.Key, p => p.Value) }
            };
        }
    }
}
