using System;
using System.Collections.Generic;
using System.Windows.Input;
using dalveTro.Shared.ViewModels.Base;
using Xamarin.Forms;

namespace dalveTro.Shared.ViewModels
{
    /// <summary>
    /// Card and billing form of the sign-up.
    /// </summary>
    public class DadosCartaoViewModel : ViewModelBase
    {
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

        private string _cPFTitular;
        public string CPFTitular
        {
            get { return _cPFTitular; }
            set
            {
                _cPFTitular = value;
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

        private string _cVV;
        public string CVV
        {
            get { return _cVV; }
            set
            {
                _cVV = value;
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
        public int CidadeSelectedItem
        {
            get { return _cidadeSelectedItem; }
            set
            {
                _cidadeSelectedItem = value;
                OnPropertyChanged(nameof(CidadeSelectedItem));
            }
        }

        private string _cEPCobranca;
        public string CEPCobranca
        {
            get { return _cEPCobranca; }
            set
            {
                _cEPCobranca = value;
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

        public ICommand ContinuarCommand => new Command(() => { });
    }
}
