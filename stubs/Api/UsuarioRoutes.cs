// Stand-in for the back end's account, payment (billing: unpaid) and subscription routes and the website's Assinatura page.
using System.Text.Json;
using dalveTro.Domain.Dto;
using dalveTro.Domain.Entities;

namespace Api
{
    public static class UsuarioRoutes
    {
        private static List<Usuario> _usuarios = new List<Usuario>();
        private static readonly Dictionary<int, UserLocation> _locais = new Dictionary<int, UserLocation>();
        private static readonly Dictionary<int, string> _fotos = new Dictionary<int, string>();
        private static readonly List<Assinatura> _assinaturas = new List<Assinatura>();

        /// <summary>Password recovery codes by e-mail: the mail the back end would send.</summary>
        public static readonly Dictionary<string, string> CaixaDeSaida = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Tests only, in-process: marks the user paid, so the purchase check passes and Pagar accepts.</summary>
        public static void MarcarPago(int idUsuario)
        {
            var usuario = Buscar(idUsuario);
            usuario.IsAdimplente = true;
            usuario.IsExpirado = false;
        }

        private static Usuario Buscar(int id) => _usuarios.FirstOrDefault(u => u.Id == id);

        private static Usuario BuscarEmail(string email) => _usuarios.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));

        internal static IResult Ou404(object obj) => obj == null ? Results.NotFound() : Results.Ok(obj);

        private static bool CodigoConfere(CodigoVerificacao c) => c.Email != null && CaixaDeSaida.TryGetValue(c.Email, out var codigo) && codigo == c.Codigo;

        private static IResult Pagina(string titulo, string texto) =>
            Results.Content($"<html><head><title>{titulo}</title></head><body><h1>{titulo}</h1><p>{texto}</p></body></html>", "text/html; charset=utf-8");

        /// <summary>A new user: new id, unpaid; 409 for an e-mail already registered.</summary>
        private static IResult Incluir(Usuario usuario)
        {
            if (BuscarEmail(usuario.Email) != null)
                return Results.Conflict();
            usuario.Id = _usuarios.Select(u => u.Id).DefaultIfEmpty().Max() + 1;
            usuario.IsAdimplente = false;
            usuario.IsExpirado = false;
            _usuarios.Add(usuario);
            return Results.Ok(usuario);
        }

        public static void Map(WebApplication app, RouteGroupBuilder api)
        {
            _usuarios = ApiServer.Load<Usuario>("usuarios");
            _usuarios.ForEach(u => u.IsAdimplente = false);

            api.MapPost("Usuarios/incluir", (Usuario u) => Incluir(u));
            api.MapPost("Usuarios", (Usuario u) => Incluir(u));
            api.MapPut("Usuarios", (Usuario u) =>
            {
                var atual = Buscar(u.Id);
                if (atual == null)
                    return Results.NotFound();
                u.IsAdimplente = atual.IsAdimplente;
                u.IsExpirado = atual.IsExpirado;
                _usuarios[_usuarios.IndexOf(atual)] = u;
                return Results.Ok(u);
            });
            api.MapDelete("Usuarios/{id:int}", (int id) => _usuarios.Remove(Buscar(id)) ? Results.Ok() : Results.NotFound());
            // No match answers an empty user (Id 0), as the app's callers expect.
            api.MapPost("usuarios/Login", (Usuario l) => Results.Ok(_usuarios.FirstOrDefault(u => l.Facebook_ID != 0
                ? u.Facebook_ID == l.Facebook_ID
                : l.Senha != null && u.Senha == l.Senha && string.Equals(u.Email, l.Email, StringComparison.OrdinalIgnoreCase)) ?? new Usuario()));
            api.MapGet("Usuarios/GetById/{id:int}", (int id) => Results.Ok(Buscar(id) ?? new Usuario()));
            api.MapPut("Usuarios/UpdateLocation", (UserLocation l) => Buscar(l.IdUsuario) == null ? Results.NotFound() : Results.Ok(_locais[l.IdUsuario] = l));
            api.MapPost("usuarios/foto/perfil", (FotoPerfilDto f) => Buscar(f.IdUsuario) == null ? Results.NotFound() : Results.Ok(_fotos[f.IdUsuario] = f.Foto));
            api.MapGet("usuarios/GetFacebookDetails", () => Results.Ok(ApiServer.Seed["facebook"].Deserialize<FacebookDetails>(ApiServer.Json)));

            // Without a code: a new code goes to the outbox; with one: whether it matches.
            api.MapPost("usuarios/senha/RecuperarSenha", (CodigoVerificacao c) =>
            {
                var usuario = BuscarEmail(c.Email);
                if (usuario == null)
                    return Results.NotFound();
                if (string.IsNullOrEmpty(c.Codigo))
                {
                    CaixaDeSaida[usuario.Email] = Random.Shared.Next(100000, 1000000).ToString();
                    return Results.Ok(new CodigoVerificacao { Email = usuario.Email });
                }
                return Results.Ok(new CodigoVerificacao { Email = usuario.Email, Codigo = c.Codigo, Valido = CodigoConfere(c) });
            });
            api.MapPut("usuarios/senha/AlterarSenha", (CodigoVerificacao c) =>
            {
                if (!CodigoConfere(c))
                    return Results.Unauthorized();
                BuscarEmail(c.Email).Senha = c.Senha;
                CaixaDeSaida.Remove(c.Email);
                return Results.Ok(new CodigoVerificacao { Email = c.Email, Valido = true });
            });

            api.MapPost("Pagamento/CreateSession", () => Results.Ok(Guid.NewGuid().ToString("N")));
            // Billing: refuses (402) unless the user was marked paid by MarcarPago.
            api.MapPost("Pagamento/Pagar", (TransacaoCCPagSeguroDto t) => Buscar(t.IdUsuario)?.IsAdimplente == true ? Results.Ok() : Results.StatusCode(402));
            api.MapPost("assinatura", (Assinatura a) =>
            {
                if (Buscar(a.IdUsuario) == null)
                    return Results.NotFound();
                a.Id = _assinaturas.Count + 1;
                a.Pago = false;
                _assinaturas.Add(a);
                return Results.Ok(a);
            });

            // The website: a paid user goes on to the return page carrying idusuario.
            app.MapGet("/Assinatura", (int? idUsuario) => Buscar(idUsuario ?? 0)?.IsAdimplente == true
                ? Results.Redirect($"/Assinatura/Retorno?idusuario={idUsuario}")
                : Pagina("Pagamento pendente", "Sua assinatura aguarda a confirmação do pagamento."));
            app.MapGet("/Assinatura/Retorno", (int idusuario) => Buscar(idusuario)?.IsAdimplente == true
                ? Pagina("Assinatura confirmada", "Volte ao aplicativo para assistir.")
                : Pagina("Pagamento pendente", "Sua assinatura aguarda a confirmação do pagamento."));
        }
    }
}
