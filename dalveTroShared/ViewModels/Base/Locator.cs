using System;
using System.Collections.Generic;
using System.Linq;
using dalveTro.Infra.Repository.Online.Specifics;
using dalveTro.Repository.Online.Specifics;
using dalveTro.Service.Online.Contracts.Specifics;
using dalveTro.Service.Online.Specifics;
using dalveTro.Shared.Services.Navigation;

namespace dalveTro.Shared.ViewModels.Base
{
    /// <summary>
    /// Creates the services over their repositories and the view models with what their
    /// constructors take.
    /// </summary>
    public class Locator
    {
        public static Locator Instance { get; } = new Locator();

        private readonly Dictionary<Type, Func<object>> _registros = new Dictionary<Type, Func<object>>();

        private Locator()
        {
            var navigationService = new NavigationService();
            _registros[typeof(INavigationService)] = () => navigationService;
            _registros[typeof(IUsuarioServiceOnline)] = () => new UsuarioServiceOnline(new UsuarioRepositoryOnline());
            _registros[typeof(IVideosServiceOnline)] = () => new VideosServiceOnline(new VideosRepositoryOnline());
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        /// <summary>
        /// A registered type comes from its registration; any other class is built through its
        /// constructor, each parameter resolved in turn.
        /// </summary>
        public object Resolve(Type type)
        {
            if (_registros.TryGetValue(type, out var criar))
                return criar();

            var construtor = type.GetConstructors().First();
            return construtor.Invoke(construtor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }
    }
}
