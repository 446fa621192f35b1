/*
 * Drives the sign-up form, the plan and card screens, and phone masking. AppTests.Start loads the
 * app, and Cadastro navigates to CadastroViewModel and fills its fields, leaving DataNascimento to
 * each test. The theory covers each way Passo1Command refuses to submit. The main flow checks the
 * screen reached after a successful submit, the plan choice, the city list that follows a state, a
 * refused payment, and then success once the user is marked paid on the server.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Api;
using dalveTro.Shared;
using dalveTro.Shared.ViewModels;
using dalveTro.Shared.ViewModels.Plano;
using dalveTro.Shared.Views;
using Host;
using Xamarin.Forms;
using Xunit;

namespace dalveTro.Tests
{
    public class SignUpTests
    {
        /// <summary>Waits up to ten seconds for the app's async commands to get there.</summary>
        private static async Task Ate(Func<bool> condicao)
        {
            for (var i = 0; i < 200 && !condicao(); i++)
                await Task.Delay(50);
            Assert.True(condicao());
        }

        /// <summary>The sign-up form's view model, on its screen, filled in.</summary>
        private static async Task<CadastroViewModel> Cadastro(string nome, string email, string senha, string confirmar)
        {
            AppTests.Start();
            // The form's view model is taken from the screen's BindingContext after navigation, so
            // the test sets the same object the view is bound to.
            await App.navigationService.NavigateToAsync<CadastroViewModel>();
            var cadastro = (CadastroViewModel)Platform.Screen.BindingContext;
            cadastro.Nome = nome;
            cadastro.Email = email;
            cadastro.Senha = senha;
            cadastro.ConfirmarSenha = confirmar;
            // Phone and CPF are fixed in a valid form, so each failing row fails only through the
            // fields it varies.
            cadastro.Telefone = "11933334444";
            cadastro.CPF = "12345678909";
            return cadastro;
        }

        [Theory]
        [InlineData("", "davi@example.com", "davi123", "davi123", null, "Todos os campos devem estar preenchidos!")]
        [InlineData("Davi", "davi@example.com", "davi123", "davi123", "31/02/1990", "Data de nascimento inválida!")]
        [InlineData("Davi", "davi@example.com", "davi123", "outra", null, "Senhas não conferem!")]
        [InlineData("Davi", "ana@example.com", "davi123", "davi123", null, "Ops, algo deu errado!")]
        public async Task Passo1Command_alerts_and_stays_on_a_form_it_cannot_send(string nome, string email, string senha, string confirmar, string nascimento, string alerta)
        {
            // The rows differ from a valid form in one field each: an empty name, the impossible
            // date 31/02/1990, mismatched passwords, or, in the last row, only the e-mail.
            var cadastro = await Cadastro(nome, email, senha, confirmar);
            cadastro.DataNascimento = nascimento;

            cadastro.Passo1Command.Execute(null);

            await Ate(() => Platform.Alerts.Count > 0);
            Assert.Equal(alerta, Platform.Alerts.Single().Message);
            Assert.IsType<CadastroView>(Platform.Screen);
            // A refused submit leaves App.User unset, so no partial account is signed in.
            Assert.Null(App.User);
        }

        [Fact]
        public async Task Sign_up_goes_through_plans_and_card_and_pays_once_billing_accepts()
        {
            // The N format gives a Guid of bare hex digits, making the e-mail unique on each run
            // so the server accepts the registration.
            var cadastro = await Cadastro("Davi", $"davi{Guid.NewGuid():N}@example.com", "davi123", "davi123");

            cadastro.Passo1Command.Execute(null);

            await Ate(() => Platform.Screen is Passo1View);
            // The first alert is the success notice from submitting the form, which is why the
            // payment failure later is at index 1.
            Assert.Equal("Sucesso!", Platform.Alerts.Single().Title);
            var plano3 = Platform.Screen.FindByName<Grid>("gridplano3");
            ((TapGestureRecognizer)plano3.GestureRecognizers[0]).SendTapped(plano3);
            // The tapped plan's grid turns white, showing it is the selected plan.
            Assert.Equal(Color.White, plano3.BackgroundColor);

            ((Passo1ViewModel)Platform.Screen.BindingContext).ContinuarCommand.Execute(null);

            await Ate(() => Platform.Screen is DadosCartaoView);
            var cartao = (DadosCartaoViewModel)Platform.Screen.BindingContext;
            cartao.EstadoSelectedItem = cartao.Estados.IndexOf("SP");
            // Choosing a state refills Cidades and sets CidadeSelectedItem, so the selected city
            // for SP reads São Paulo without a separate choice.
            Assert.Equal("São Paulo", cartao.Cidades[cartao.CidadeSelectedItem]);

            cartao.ContinuarCommand.Execute(null);

            // The new user is not yet paid, so billing refuses. The second alert carries the error
            // and the card screen stays open.
            await Ate(() => Platform.Alerts.Count == 2);
            Assert.Equal("Ocorreu um erro na solicitação, tente novamente", Platform.Alerts[1].Message);
            Assert.IsType<DadosCartaoView>(Platform.Screen);

            // MarcarPago changes the user on the server, and running the same command again then
            // reaches MainView with IsAdimplente set.
            UsuarioRoutes.MarcarPago(App.User.Id);
            cartao.ContinuarCommand.Execute(null);

            await Ate(() => Platform.Screen is MainView);
            Assert.True(App.User.IsAdimplente);
        }

        [Theory]
        [InlineData("1133334444", "(11) 3333-4444")]
        [InlineData("11933334444", "(11) 93333-4444")]
        public async Task Phone_entry_on_the_card_screen_is_masked(string digitos, string mascarado)
        {
            AppTests.Start();
            await App.navigationService.NavigateToAsync<DadosCartaoViewModel>();
            var telefone = Platform.Screen.FindByName<Entry>("telefone");

            // Setting Text runs the mask. Ten digits become (11) 3333-4444 and eleven become (11)
            // 93333-4444, and the binding copies the masked text into TelefoneCobranca.
            telefone.Text = digitos;

            Assert.Equal(mascarado, telefone.Text);
            Assert.Equal(mascarado, ((DadosCartaoViewModel)Platform.Screen.BindingContext).TelefoneCobranca);
        }
    }
}
