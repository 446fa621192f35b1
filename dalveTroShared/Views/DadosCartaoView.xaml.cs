/*
 * Code-behind for a page that sends a ChangeToolbar message with false each time it appears, and
 * masks a phone number in an entry as the user types.
 */
using System;
using System.Text.RegularExpressions;
using FormsToolkit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dalveTro.Shared.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DadosCartaoView : ContentPage
	{

		public DadosCartaoView()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			MessagingService.Current.SendMessage<bool>("ChangeToolbar", false);
		}

		/// <summary>
		/// Keeps only the digits and rebuilds the mask. With 10 or fewer digits, 1134567890 becomes
		/// (11) 3456-7890. With more, 11987654321 becomes (11) 98765-4321.
		/// </summary>
		private void telefoneMask(object sender, EventArgs e)
		{
			var eventArgs = e as TextChangedEventArgs;

			if (eventArgs.NewTextValue != eventArgs.OldTextValue)
			{
				var textbox = (Entry)sender;
				string resultingText = Regex.Replace(eventArgs.NewTextValue, "[^0-9]", "");
				if (resultingText.Length <= 10)
				{
					// Spaces pad short input so every Insert index stays in range. TrimEnd then
					// strips the unused mask tail, so 113 becomes (11) 3.
					resultingText = resultingText.PadRight(10);
					if (resultingText.Length > 10)
					{
						resultingText = resultingText.Remove(10);
					}
					resultingText = resultingText.Insert(0, "(").Insert(3, ")").Insert(4, " ").Insert(9, "-").TrimEnd(' ', '.', '-', '(', ')');
					// Setting Text raises this handler again. This check stops the loop once the
					// formatted text no longer changes.
					if (textbox.Text != resultingText)
					{
						textbox.Text = resultingText;
					}
				}
				else
				{
					resultingText = resultingText.PadRight(11);
					if (resultingText.Length > 11)
					{
						// Any digits past the eleventh are dropped.
						resultingText = resultingText.Remove(11);
					}
					resultingText = resultingText.Insert(0, "(").Insert(3, ") ").Insert(10, "-").TrimEnd(' ', '.', '-', '(', ')');
					if (textbox.Text != resultingText)
					{
						textbox.Text = resultingText;
					}
				}
			}
		}
	}
}
