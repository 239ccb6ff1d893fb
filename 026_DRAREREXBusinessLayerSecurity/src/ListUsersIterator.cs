using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;
using Grpc.Core;
using System.Reactive.Disposables;

namespace DRAREREX.BusinessLayer.Security
{
    /// <summary>Итератор возвращает пользователей</summary>
    internal class ListUsersIterator : IDisposable
    {
        /// <summary>
        /// Each successful MoveNext fetches one page. Users and UserAssignments both come from that
        /// same response, so they describe the same page.
        /// </summary>
        private readonly ListUsersRequest _request;
        private readonly IBaseRootContainer _root;
        private ListUsersResponse _response;
        private readonly CompositeDisposable _cleanup;

        private readonly CancellationDisposable _cancellationDisposable = new CancellationDisposable();
        /// <summary>Создаёт экземпляр класса <see cref="ListUsersIterator"/></summary>
        /// <param name="root">Объект доступа к веб-сервисам</param>
        /// <param name="request">Запрос на список пользователей</param>
        public ListUsersIterator(IBaseRootContainer root, ListUsersRequest request)
        {
            _request = request;
            _cleanup = new CompositeDisposable(_cancellationDisposable);
            _root = root;
        }

        /// <summary>Устанавливает итератор на следующую позицию в перечислении.</summary>
        /// <returns><b>true</b> если итератор успешно передвинут на следующую позицию, <b>false</b> если итератор прошел за пределы коллекции.</returns>
        public async Task<bool> MoveNext()
        {
            // After Dispose, MoveNext always returns false.
            if (_cleanup.IsDisposed)
            {
                return false;
            }

            // Dispose cancels this token, which aborts a request still in flight.
            var cancellationToken = _cancellationDisposable.Token;
            
            try
            {
                // The first call sends the request as given. Later calls go on while the server
                // returns a non-empty next-page token. With tokens "t1" then "", MoveNext returns
                // true, true, then false.
                if (_response == null || _response.NextPageToken != "")
                {
                    // The caller's request object is changed in place.
                    if (_response != null)
                    {
                        // Устанавливаем токен след. страницы для запроса
                        _request.PageToken = _response.NextPageToken;
                    }
                    
                    // Выполняется запрос очереднйо страницы
                    _response = await _root.Grpc
                        .ExecuteAsync((SecurityService.SecurityServiceClient client) => client.ListUsersAsync(
                            _request, null, _root.DeadlineService.Deadline(client), cancellationToken))
                        .ConfigureAwait(false);

                    return true;
                }
            }
            catch (RpcException exception)
            {
                // A cancelled call, such as one cut off by Dispose, ends the iteration with false.
                // Every other RPC error is rethrown.
                if (exception.Status.StatusCode != StatusCode.Cancelled)
                {
                    throw;
                }
            }

            return false;
        }

        /// <summary>Получить коллекцию ассоциаций с ролями</summary>
        /// <value>Коллекция ассоциаций с ролями.</value>
        public IReadOnlyList<UserAssignment> UserAssignments => _response?.UserAssignments;

        /// <summary>Получить коллекцию пользователей</summary>
        /// <value>Коллекция пользователей.</value>
        public IReadOnlyList<Norvivio.Bl.Security.User> Users => _response?.Users;

        /// <summary>
        /// Also cancels any request still running.
        /// </summary>
        public void Dispose()
        {
            _cleanup.Dispose();
        }
    }
}
