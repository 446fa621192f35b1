using System.Threading.Tasks;
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts.Specifics;
using dalveTro.Shared.ViewModels.Base;

namespace dalveTro.Shared.ViewModels
{
    /// <summary>
    /// Start screen for a stored user (App.CheckStartPage), given that user.
    /// </summary>
    public class HomeViewModel : ViewModelBase
    {
        private IUsuarioServiceOnline _usuarioService;

        public HomeViewModel(IUsuarioServiceOnline usuarioService)
        {
            _usuarioService = usuarioService;
        }

        /// <summary>
        /// Reads the user again by id and routes by its payment state, as a sign-in does.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            var usuario = await _usuarioService.UsuarioById(((Usuario)navigationData).Id);

            await App.IsAdimplente(usuario ?? new Usuario(), "Não foi possível carregar seu perfil");
        }
    }
}
