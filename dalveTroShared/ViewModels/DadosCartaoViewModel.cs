/*
 * Backs the card and billing form. It loads a state-to-cities table from an embedded Estados.json,
 * builds the expiry month and year lists, and exposes each field as a property that raises
 * PropertyChanged. The SelectedItem ints are indices into ValidadeMeses, ValidadeAno, Estados and
 * Cidades. Choosing a state swaps Cidades and resets the city choice. ContinuarCommand opens a
 * payment session, pays with the gathered fields and, on success, hands the reloaded user to
 * App.IsAdimplente.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using dalveTro.Domain.Dto;
using dalveTro.Service.Online.Contracts.Specifics;
using dalveTro.Shared.ViewModels.Base;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace dalveTro.Shared.ViewModels
{
    /// <summary>
    /// Card and billing form of the sign-up.
    /// </summary>
    public class DadosCartaoViewModel : ViewModelBase
    {
        /// <summary>
        /// Supplies the payment session, the payment call and the user reload after paying.
        /// </summary>
        private IUsuarioServiceOnline _usuarioService;

        /// <summary>
        /// Cities by state, from the Estados.json shipped with the app (each state's capital).
        /// </summary>
        private Dictionary<string, List<string>> _cidadesPorEstado;

        /// <summary>
        /// Order matters here. The JSON table must load before Estados is built and before
        /// EstadoSelectedItem is set to 0, because that setter reads both to fill Cidades.
        /// </summary>
        public DadosCartaoViewModel(IUsuarioServiceOnline usuarioService)
        {
            _usuarioService = usuarioService;

            // The resource is looked up by the bare name Estados.json in this assembly. If no
            // resource has that name, GetManifestResourceStream returns null and the StreamReader
            // constructor throws, so the view model cannot be built.
            using (var reader = new StreamReader(typeof(DadosCartaoViewModel).Assembly.GetManifestResourceStream("Estados.json")))
                _cidadesPorEstado = JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(reader.ReadToEnd());

            // Months as two-digit strings from "01" to "12"; index 0 is "01", so
            // MesValidadeSelectedItem 2 sends "03".
            ValidadeMeses = Enumerable.Range(1, 12).Select(m => m.ToString("00")).ToList();
            // Fifteen years from the current one: if the current year is Y, the list runs from Y
            // to Y+14, and the default index 0 is Y.
            ValidadeAno = Enumerable.Range(DateTime.Today.Year, 15).Select(a => a.ToString()).ToList();
            // EstadoSelectedItem indexes this list, and the key at that index then looks up the
            // state's cities.
            Estados = _cidadesPorEstado.Keys.ToList();
            // Runs the setter, so Cidades already holds the first state's cities and
            // CidadeSelectedItem is 0 before the form shows. An empty table makes Estados[0] throw
            // here.
            EstadoSelectedItem = 0;
        }

        private string _nomeTitularCartao;
        public string NomeTitularCartao
        {
            get { return _nomeTitularCartao; }
            set
            {
                _nomeTitularCartao = value;
                OnPropertyChanged(nameof(NomeTitularCartao));
            }
        }

        private DateTime _dataNascimentoCobranca;
        public DateTime DataNascimentoCobranca
        {
            get { return _dataNascimentoCobranca; }
            set
            {
                _dataNascimentoCobranca = value;
                OnPropertyChanged(nameof(DataNascimentoCobranca));
            }
        }

        private string _cpfTitular;
        public string CPFTitular
        {
            get { return _cpfTitular; }
            set
            {
                _cpfTitular = value;
                OnPropertyChanged(nameof(CPFTitular));
            }
        }

        private string _numeroCartao;
        public string NumeroCartao
        {
            get { return _numeroCartao; }
            set
            {
                _numeroCartao = value;
                OnPropertyChanged(nameof(NumeroCartao));
            }
        }

        private string _cvv;
        public string CVV
        {
            get { return _cvv; }
            set
            {
                _cvv = value;
                OnPropertyChanged(nameof(CVV));
            }
        }

        private List<string> _validadeMeses;
        public List<string> ValidadeMeses
        {
            get { return _validadeMeses; }
            set
            {
                _validadeMeses = value;
                OnPropertyChanged(nameof(ValidadeMeses));
            }
        }

        private int _mesValidadeSelectedItem;
        /// <summary>
        /// Index into ValidadeMeses; it starts at 0, which is "01".
        /// </summary>
        public int MesValidadeSelectedItem
        {
            get { return _mesValidadeSelectedItem; }
            set
            {
                _mesValidadeSelectedItem = value;
                OnPropertyChanged(nameof(MesValidadeSelectedItem));
            }
        }

        private List<string> _validadeAno;
        public List<string> ValidadeAno
        {
            get { return _validadeAno; }
            set
            {
                _validadeAno = value;
                OnPropertyChanged(nameof(ValidadeAno));
            }
        }

        private int _anoValidadeSelectedItem;
        /// <summary>
        /// Index into ValidadeAno; it starts at 0, which is the current year.
        /// </summary>
        public int AnoValidadeSelectedItem
        {
            get { return _anoValidadeSelectedItem; }
            set
            {
                _anoValidadeSelectedItem = value;
                OnPropertyChanged(nameof(AnoValidadeSelectedItem));
            }
        }

        private string _endCobranca;
        public string EndCobranca
        {
            get { return _endCobranca; }
            set
            {
                _endCobranca = value;
                OnPropertyChanged(nameof(EndCobranca));
            }
        }

        private string _numCobranca;
        public string NumCobranca
        {
            get { return _numCobranca; }
            set
            {
                _numCobranca = value;
                OnPropertyChanged(nameof(NumCobranca));
            }
        }

        private string _bairroCobranca;
        public string BairroCobranca
        {
            get { return _bairroCobranca; }
            set
            {
                _bairroCobranca = value;
                OnPropertyChanged(nameof(BairroCobranca));
            }
        }

        private List<string> _estados;
        public List<string> Estados
        {
            get { return _estados; }
            set
            {
                _estados = value;
                OnPropertyChanged(nameof(Estados));
            }
        }

        private int _estadoSelectedItem;
        public int EstadoSelectedItem
        {
            get { return _estadoSelectedItem; }
            set
            {
                _estadoSelectedItem = value;
                OnPropertyChanged(nameof(EstadoSelectedItem));
                // A new state lists its cities and picks the first; the picker gives -1 while it has no items.
                if (value >= 0)
                {
                    // Estados[value] gives the state key, and an index past the end of the list
                    // throws. Resetting the city to 0 keeps CidadeSelectedItem inside the new,
                    // possibly shorter, city list.
                    Cidades = _cidadesPorEstado[Estados[value]];
                    CidadeSelectedItem = 0;
                }
            }
        }

        private List<string> _cidades;
        public List<string> Cidades
        {
            get { return _cidades; }
            set
            {
                _cidades = value;
                OnPropertyChanged(nameof(Cidades));
            }
        }

        private int _cidadeSelectedItem;
        /// <summary>
        /// Index into the current Cidades list, read when paying.
        /// </summary>
        public int CidadeSelectedItem
        {
            get { return _cidadeSelectedItem; }
            set
            {
                _cidadeSelectedItem = value;
                OnPropertyChanged(nameof(CidadeSelectedItem));
            }
        }

        private string _cepCobranca;
        public string CEPCobranca
        {
            get { return _cepCobranca; }
            set
            {
                _cepCobranca = value;
                OnPropertyChanged(nameof(CEPCobranca));
            }
        }

        private string _telefoneCobranca;
        public string TelefoneCobranca
        {
            get { return _telefoneCobranca; }
            set
            {
                _telefoneCobranca = value;
                OnPropertyChanged(nameof(TelefoneCobranca));
            }
        }

        /// <summary>
        /// Each read of the property builds a new Command. It wraps an async void method, so the
        /// command returns as soon as the first await yields, not when the payment ends.
        /// </summary>
        public ICommand ContinuarCommand => new Command(ContinuarAsync);

        /// <summary>
        /// Pays with the form's data in a new payment session, for the stored user. A refusal
        /// alerts its message; a payment that goes through reads the user again and routes by
        /// payment state.
        /// </summary>
        async void ContinuarAsync()
        {
            // With no stored user the id is 0, and that 0 is still sent to the payment and used
            // for the reload.
            var idUsuario = App.User?.Id ?? 0;
            try
            {
                // The session id is awaited first inside the initializer, so a failure in
                // GetPaymentSession reaches the same catch as a refused payment. Month, year,
                // state and city are read by index. For example, MesValidadeSelectedItem 0 and
                // AnoValidadeSelectedItem 1 send "01" and next year. An out-of-range index also
                // throws here and is caught below.
                await _usuarioService.Pagar(new TransacaoCCPagSeguroDto()
                {
                    SessionId = await _usuarioService.GetPaymentSession(),
                    IdUsuario = idUsuario,
                    NomeTitular = NomeTitularCartao,
                    DataNascimento = DataNascimentoCobranca,
                    CPF = CPFTitular,
                    NumeroCartao = NumeroCartao,
                    CVV = CVV,
                    MesValidade = ValidadeMeses[MesValidadeSelectedItem],
                    AnoValidade = ValidadeAno[AnoValidadeSelectedItem],
                    Endereco = EndCobranca,
                    Numero = NumCobranca,
                    Bairro = BairroCobranca,
                    Estado = Estados[EstadoSelectedItem],
                    Cidade = Cidades[CidadeSelectedItem],
                    CEP = CEPCobranca,
                    Telefone = TelefoneCobranca
                });
            }
            catch (Exception ex)
            {
                // Any exception, whether from the session, from building the request or from the
                // payment, shows its Message and returns, so the user is not reloaded.
                await Application.Current.MainPage.DisplayAlert("Ops!", ex.Message, "Ok");
                return;
            }

            // Reached only when Pagar completed without throwing. The user is fetched again so
            // App.IsAdimplente gets the current payment state, together with an alert text.
            // Exceptions raised here are outside the try.
            await App.IsAdimplente(await _usuarioService.UsuarioById(idUsuario), "Ops, algo deu errado!");
        }
    }
}
