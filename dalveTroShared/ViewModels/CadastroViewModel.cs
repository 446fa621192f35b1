/*
 * Collects sign-up form fields, with each setter raising a property-change notification, and turns
 * them into a Usuario that is sent to the online user service. The step-one command checks the
 * required fields, then the optional birth date, then the password confirmation, and shows an
 * alert at the first failure. When the service returns a user with a positive Id, it stores that
 * user in App.User and navigates to Passo1ViewModel. A separate method loads a user by id and
 * routes to the main view, or back to the start view on failure.
 */
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts.Specifics;
using dalveTro.Shared.ViewModels.Base;
using dalveTro.Shared.ViewModels.Plano;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using dalveTro.Shared.Services.Navigation;

namespace dalveTro.Shared.ViewModels
{
    public class CadastroViewModel : ViewModelBase
    {
        /// <summary>
        /// Both services come in through the constructor and are never reassigned; the sign-up and
        /// the id lookup both go through _usuarioService.
        /// </summary>
        private INavigationService _navigationService;
        private IUsuarioServiceOnline _usuarioService;

        private string _nome;
        private string _email;
        private string _senha;
        private string _confirmarSenha;
        private string _dataNascimento;
        /// <summary>
        /// Index into Genero; its default of 0 means a user who never picks a gender is sent as
        /// "F".
        /// </summary>
        private int _generoSelected;
        private string _telefone;
        private string _cpf;
        private string _voucher;

        public CadastroViewModel(INavigationService navigationService, IUsuarioServiceOnline usuarioService)
        {
            _navigationService = navigationService;
            _usuarioService = usuarioService;
        }

        public string Nome
        {
            get { return _nome; }
            set
            {
                _nome = value;
                OnPropertyChanged(nameof(Nome));
            }
        }
        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }
        public string Senha
        {
            get { return _senha; }
            set
            {
                _senha = value;
                OnPropertyChanged(nameof(Senha));
            }
        }
        public string ConfirmarSenha
        {
            get { return _confirmarSenha; }
            set
            {
                _confirmarSenha = value;
                OnPropertyChanged(nameof(ConfirmarSenha));
            }
        }
        public string DataNascimento
        {
            get { return _dataNascimento; }
            set
            {
                _dataNascimento = value;
                OnPropertyChanged(nameof(DataNascimento));
            }
        }
        /// <summary>
        /// Rebuilt on every read; the order matters because index 0 maps to "F" and any other index
        /// to "M" when the Usuario is built.
        /// </summary>
        public List<string> Genero
        {
            get {
                List<string> generos = new List<string>();
                generos.Add("Feminino");
                generos.Add("Masculino");
                return generos;
            }
        }
        public int GeneroSelected
        {
            get { return _generoSelected; }
            set
            {
                // Negative indexes are dropped without a notification, so the last valid choice
                // (or 0) is kept; for example, setting -1 after 1 leaves GeneroSelected at 1.
                if (value >= 0)
                {
                    _generoSelected = value;
                    OnPropertyChanged(nameof(GeneroSelected));                    
                }                    
            }
        }
        public string Telefone
        {
            get { return _telefone; }
            set
            {
                _telefone = value;
                OnPropertyChanged(nameof(Telefone));
            }
        }
        public string CPF
        {
            get { return _cpf; }
            set
            {
                _cpf = value;
                OnPropertyChanged(nameof(CPF));
            }
        }
        public string Voucher
        {
            get { return _voucher; }
            set
            {
                _voucher = value;
                OnPropertyChanged(nameof(Voucher));
            }
        }

        public override Task InitializeAsync(object navigationData)
        {
            return base.InitializeAsync(navigationData);
        }
        /// <summary>
        /// A new Command instance is created each time this property is read.
        /// </summary>
        public ICommand Passo1Command => new Command(Passo1Async);
        /// <summary>
        /// Async void, so an exception from the service is not returned to the caller.
        /// </summary>
        async void Passo1Async()
        {
            // Only these five fields are checked for blank or whitespace; ConfirmarSenha,
            // DataNascimento and Voucher are not required at this step.
            if (string.IsNullOrWhiteSpace(Nome) ||
                string.IsNullOrWhiteSpace(Email) ||
                string.IsNullOrWhiteSpace(Senha) ||
                string.IsNullOrWhiteSpace(Telefone) ||
                string.IsNullOrWhiteSpace(CPF))
            {
                await Application.Current.MainPage.DisplayAlert("Atenção!", "Todos os campos devem estar preenchidos!", "Ok");
            }
            else if (DataNascimento != null && !DateTime.TryParse(DataNascimento, out _))
            {
                await Application.Current.MainPage.DisplayAlert("Atenção!", "Data de nascimento inválida!", "Ok");
            }
            else if (Senha == ConfirmarSenha)
            {
                // Reached only when the required fields are filled, the date is null or parseable,
                // and both passwords are equal.
                var us = new Usuario()
                {
                    Nome = Nome,
                    Email = Email,
                    Senha = Senha,
                    DataNascimento = Convert.ToDateTime(DataNascimento),
                    Genero = GeneroSelected == 0 ? "F" : "M",
                    Telefone = Telefone,
                    Cfp = CPF,
                    Voucher = Voucher
                };
                var usuario = await _usuarioService.Cadastro(us);
                // A refused sign-up (an e-mail already registered) comes back null.
                if (usuario != null && usuario.Id > 0)
                {
                    // Stored before the success alert and navigation, so the next view model can
                    // read the newly registered user.
                    App.User = usuario;
                    await Application.Current.MainPage.DisplayAlert("Sucesso!", "Cadasatro efetuado com sucesso!", "Ok");
                    await _navigationService.NavigateToAsync<Passo1ViewModel>();
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Erro!", "Ops, algo deu errado!", "Tentar Novamente");
                }

            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Atenção!", "Senhas não conferem!", "Ok");
            }
        }
        /// <summary>
        /// Ids of zero or below return at once, with no alert, no navigation and no change to
        /// App.User.
        /// </summary>
        public async Task ExecuteLoginByIdCommand(int id)
        {
            if (id > 0)
            {
                var usuario = await _usuarioService.UsuarioById(id);
                // App.User is set before the Id is checked, so a failed lookup (null, or an empty
                // user for an unknown id) still replaces the current user.
                App.User = usuario;
                if (usuario?.Id > 0)
                {
                    // The loaded user is passed as navigation data for MainViewModel to initialize
                    // from.
                    await _navigationService.NavigateToAsync<MainViewModel>(usuario);
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Ops!", "Algo deu errado!", "Ok");
                    // After a failed lookup, the user is sent to InicioViewModel once the alert is
                    // dismissed.
                    await _navigationService.NavigateToAsync<InicioViewModel>();
                }
            }
        }
    }
}
