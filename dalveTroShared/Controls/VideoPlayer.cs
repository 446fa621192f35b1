using dalveTro.Shared.ViewModels.Player;
using Xamarin.Forms;

namespace dalveTro.Shared.Controls
{
    /// <summary>
    /// The platform's video player. PlayerView hands it the view model, whose SourceUrl it plays
    /// and to which it reports the seconds played (tempoVideo) and the end of the video.
    /// </summary>
    public class VideoPlayer : View
    {
        public PlayerViewModel viewModel;
    }
}
