/*
 * View model for a video player page: on navigation it takes a Video, fetches its playback address
 * from the online video service and exposes bindable properties for the source, loading flags and
 * a next-video prompt. GravarTempoVideo sends the watched time to the service.
 * ExibirJanelaProxVideo asks the service for the next video, shows its banner and a countdown, and
 * switches to it unless a command steps in. The play field links the countdown loop with the Ir
 * and Cancelar commands.
 */
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts.Specifics;
using dalveTro.Shared.Services.Navigation;
using dalveTro.Shared.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace dalveTro.Shared.ViewModels.Player
{
	public class PlayerViewModel : ViewModelBase
	{
        INavigationService _navigationService = null;
        IVideosServiceOnline _videoService = null;
       
        /// <summary>
        /// Zero while a countdown runs untouched; IrAsync and CancelarAsync set it to 1, and the
        /// loop puts it back to 0 when it reaches its last pass, so the next countdown starts
        /// fresh.
        /// </summary>
        int play;

        public PlayerViewModel(INavigationService navigationService, IVideosServiceOnline videoService)
       {
            _videoService = videoService;
            _navigationService = navigationService;
        }

        private Video _movie;
        public Video Movie
        {
            get { return _movie; }
            set
            {
                _movie = value;

                OnPropertyChanged("Movie");
            }
        }

        /// <summary>
        /// GravarTempoVideo sends this only when it is above zero, as text from decimal.ToString().
        /// </summary>
        public decimal tempoVideo;

        /// <summary>
        /// Next video from GetProximoVideo; IrAsync makes it the current Movie.
        /// </summary>
        Video _proximo;

        private bool _proximoVideo;
        public bool ProximoVideo
        {
            get { return _proximoVideo; }
            set
            {
                _proximoVideo = value;

                OnPropertyChanged("ProximoVideo");
            }
        }

        private string _imagemProximoVideo;
        public string ImagemProximoVideo
        {
            get { return _imagemProximoVideo; }
            set
            {
                _imagemProximoVideo = value;

                OnPropertyChanged("ImagemProximoVideo");
            }
        }

        private string _timer;
        public string Timer
        {
            get { return _timer; }
            set
            {
                _timer = value;

                OnPropertyChanged("Timer");
            }
        }

        private bool _isLoading = false;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;

                OnPropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// ComecarLoad and PararLoad always set IsLoading and IsLoading2 to opposite values.
        /// </summary>
        private bool _isLoading2 = false;
        public bool IsLoading2
        {
            get { return _isLoading2; }
            set
            {
                _isLoading2 = value;

                OnPropertyChanged("IsLoading2");
            }
        }

   
        private bool _showPlayerUI;
        public bool ShowPlayerUI
        {
            get { return _showPlayerUI; }
            set
            {
                _showPlayerUI = value;
                OnPropertyChanged("ShowPlayerUI");
            }
        }


        private string _videoSource;
        public string SourceUrl
        {
            get { return _videoSource; }
            set
            {
                _videoSource = value;
                if (_videoSource != null && !_videoSource.StartsWith("http"))
                {
                    _videoSource = "http://" + _videoSource;
                }
                OnPropertyChanged("SourceUrl");
            }
        }

        public async Task ComecarLoad()
        {
            IsLoading = true;
            IsLoading2 = false;
        }

        public async Task PararLoad()
        {
            IsLoading = false;
            IsLoading2 = true;
        }

        public async Task GravarTempoVideo()
        {
            // Nothing is sent without a positive time, a current video and a signed-in user.
            if (tempoVideo > 0 && Movie != null && App.User != null)
            {
                // A new Video carrying only the id, user id and time is sent, not the Movie object
                // itself.
                var video = new Video()
                    {
                    Id = Movie.Id,
                    IdUsuario = App.User.Id,
                    TempoExecutado = tempoVideo.ToString()
                };
                await _videoService.GravaAssistido(video);
            }

        }
        public async Task ExibirJanelaProxVideo()
        {

            // The next video is only offered here; IrAsync makes it Movie and plays its Url, while
            // Cancelar leaves Movie as it was. Movie and App.User must be non-null on entry.
            _proximo = await _videoService.GetProximoVideo(Movie.Id, App.User.Id);
            ImagemProximoVideo = _proximo != null ? _proximo.UrlBanner : null;
            await PararLoad();
            if (_proximo != null)
            {
                ProximoVideo = true;
                // The loop makes eleven passes, 10 down to 0. While play stays 0, each pass shows
                // the text and waits one second, so IrAsync runs after about eleven seconds. Once
                // a command sets play to 1, the remaining passes skip the delay and end at once.
                for (int cont = 10; cont >= 0; cont--)
                {
                    if (play == 0)
                    {
                        Timer = "Próximo vídeo " + cont + " seg.";
                        await Task.Delay(1000);
                    }
                    if (cont == 0)
                    {
                        if (play == 0)
                        {
                            IrAsync();
                        }
                        play = 0;
                    }
                }
            }
        }

        public override async Task InitializeAsync(object navigationData)
        {
            // IsLoading is left true here; it is cleared in ExibirJanelaProxVideo through
            // PararLoad.
            await ComecarLoad();
            if (navigationData is Video)
            {
                Movie = (Video)navigationData;
                // The playback address is taken from the service's copy of the video, if the service
                // gives one; SourceUrl is set afterwards so the player gets the prefixed address.
                var video = await _videoService.GetVideo(Movie.Id);
                if (video != null)
                    Movie.Url = video.Url;
                SourceUrl = Movie.Url;
            }
            await base.InitializeAsync(navigationData);
        }

        public ICommand HideBar
        {
            get
            {
                // Each read of the property builds a new Command.
                return new Command(HideBarAsync);
            }
        }

        async void HideBarAsync()
        {
            // Sent with this view model as sender, so only subscribers registered for
            // PlayerViewModel senders receive it.
            MessagingCenter.Send(this, "hideNavigationBar");
        }


        public ICommand IrCommand
        {
            get
            {
                return new Command(IrAsync);
            }
        }

        async void IrAsync()
        {
            // Setting play first stops the countdown text and keeps the loop from calling IrAsync
            // a second time.
            play = 1;
            Timer = "Iniciando...";
            ProximoVideo = false;
            Movie = _proximo;
            SourceUrl = Movie.Url;
        }


        public ICommand CancelarCommand
        {
            get
            {
                return new Command(CancelarAsync);
            }
        }

        async void CancelarAsync()
        {
            // Stops the countdown without changing Movie or SourceUrl.
            play = 1;
            ProximoVideo = false;
        }
    }
}
