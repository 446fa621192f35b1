/*
 * Reads and records videos on the remote API through a client taken from _httpClient. The readers
 * build relative routes from PesquisarVideosDto fields or ids, added as query parameters or path
 * segments, then GET them and parse the body with Json.NET. The three writers post one object as a
 * JSON body and parse a JSON boolean from the reply. Readers pass a non-success status to
 * TreatException and return null on any failure. Writers never call TreatException: they return
 * false for a non-success status and rethrow every failure as HttpRequestException. The entity
 * type is Categoria, yet most methods parse Video.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Base;
using dalveTro.Domain.Dto;
using dalveTro.Repository.Online.Contracts.Specifics;

namespace dalveTro.Repository.Online.Specifics
{
    /// <summary>
    /// Repository for the video endpoints; all paths are relative, so the client is expected to
    /// carry the API base address.
    /// </summary>
    public class VideosRepositoryOnline : RepositoryBaseOnline<Categoria>, IVideosRepositoryOnline
    {
        #region Properties

        /// <summary>
        /// Category list for the menu, read by GetMenuItems; the other base-class paths here are
        /// empty.
        /// </summary>
        public override string GetAllPath
        {
            get
            {
                // Has no query or segment; GetMenuItems sends this route as it stands.
                return "videos/getall";
            }
        }

        /// <summary>
        /// An empty path means this class uses no generic get-by-id, post, put or delete route.
        /// </summary>
        public override string GetByIdPath
        {
            get
            {
                return string.Empty;
            }
        }

        public override string PostPath
        {
            get
            {
                return string.Empty;
            }
        }

        public override string PutPath
        {
            get
            {
                return string.Empty;
            }
        }

        public override string DeletePath
        {
            get
            {
                return string.Empty;
            }
        }

        public string GetVideosPath
        {
            get
            {
                // Search route for GetVideos; note that GetDadosVideoPath differs only by the
                // missing final "s" and the case of one letter, so a misspelling points at the
                // other endpoint.
                return "videos/Pesquisar_Videos";
            }
        }

        public string GetVideoPath
        {
            get
            {
                return "videos/GetVideo";
            }
        }

        public string GetDadosVideoPath
        {
            get
            {
                // Single-video lookup read by GetDadosVideo, which adds four query parameters.
                return "videos/Pesquisar_Video";
            }
        }

        public string GetProximoVideoPath
        {
            get
            {
                // GetProximoVideo appends the video id and then the user id as segments.
                return "videos/GetProximoVideo";
            }
        }

        public string GetSimilarPath
        {
            get
            {
                // Get_Similar adds category and size as query parameters, and no user id.
                return "videos/Get_Similar";
            }
        }

        public string GetFavoritosPath
        {
            get
            {
                // GetFavoritos and GetAssistidos add the same three query parameters to this route
                // and the next.
                return "videos/Get_Favoritos";
            }
        }

        public string GetAssistidosPath
        {
            get
            {
                return "videos/Get_Assistidos";
            }
        }

        public string SetFavoritosPath
        {
            get
            {
                // POST target for SetFavoritos; the body is the serialized Favoritos.
                return "videos/SetFavoritos";
            }
        }

        public string GravaAssistidoPath
        {
            get
            {
                // POST target for GravaAssistido, which sends a whole Video as the body.
                return "videos/GravaAssistido";
            }
        }

        public string SetRatingPath
        {
            get
            {
                // POST target for SetRating; the body is the serialized Avaliacao.
                return "videos/SetRating";
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns null on a non-success status, a network error or bad JSON, so a null result does
        /// not tell the caller which of these happened.
        /// </summary>
        public async Task<Video> GetDadosVideo(PesquisarVideosDto obj)
        {
            Video video = null;

            try
            {
                // Disposes this call's own client; each read of _httpClient builds a new one.
                using (HttpClient ctx = _httpClient)
                {
                    // Query values are appended without URL encoding, e.g. idVideo=5, idUsuario=7,
                    // largura=640, altura=360 gives
                    // "videos/Pesquisar_Video?idVideo=5&idUsuario=7&largura=640&altura=360".
                    string stringUri = GetDadosVideoPath 
                        + "?idVideo=" + obj.idVideo 
                        + "&idUsuario=" + obj.idUsuario
                        + "&largura=" + obj.largura
                        + "&altura=" + obj.altura;

                    HttpResponseMessage message = await ctx.GetAsync(stringUri);

                    if (message.IsSuccessStatusCode)
                    {
                        // .Result blocks on the content read; the response has already arrived,
                        // but it still blocks the calling thread.
                        using (var stream = message.Content.ReadAsStreamAsync().Result)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                var resultado = reader.ReadToEndAsync().Result;

                                // A body of JSON null also leaves video null, adding one more case
                                // behind a null result.
                                video = JsonConvert.DeserializeObject<Video>(resultado);
                            }
                        }
                    }
                    else
                    {
                        // The returned video stays null after this call, whatever TreatException
                        // does, unless it throws, and any exception is then swallowed by the catch
                        // blocks below.
                        TreatException(message);
                    }
                }

                return video;
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (System.Exception)
            {
                // This also covers a null obj, because its fields are read inside the try and the
                // NullReferenceException ends up here.
                return null;
            }
        }

        /// <summary>
        /// Search by category and text; returns null, not an empty list, on any failure.
        /// </summary>
        public async Task<IEnumerable<Video>> GetVideos(PesquisarVideosDto obj)
        {
            IEnumerable<Video> videos = null;

            try
            {
                using (HttpClient ctx = _httpClient)
                {
                    // Only nomeDescricao is escaped, and null becomes an empty value; e.g.
                    // idCategoria 3, idUsuario 7, nomeDescricao "gol de placa", largura 640,
                    // altura 360 gives
                    // "videos/Pesquisar_Videos?idCategoria=3&idUsuario=7&nomeDescricao=gol%20de%20placa&largura=640&altura=360".
                    string stringUri = GetVideosPath + "?"
                        + "idCategoria=" + obj.idCategoria
                        + "&idUsuario=" + obj.idUsuario
                        + "&nomeDescricao=" + System.Uri.EscapeDataString(obj.nomeDescricao ?? string.Empty)
                        + "&largura=" + obj.largura
                        + "&altura=" + obj.altura;

                    HttpResponseMessage message = await ctx.GetAsync(stringUri);

                    if (message.IsSuccessStatusCode)
                    {
                        using (var stream = message.Content.ReadAsStreamAsync().Result)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                var resultado = reader.ReadToEndAsync().Result;

                                // A body that is not a JSON array of videos throws, and the second
                                // catch turns it into null.
                                videos = JsonConvert.DeserializeObject<IEnumerable<Video>>(resultado);
                            }
                        }
                    }
                    else
                    {
                        // As in GetDadosVideo, the method returns null whether or not this call
                        // throws.
                        TreatException(message);
                    }
                }

                return videos;
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Watched videos for the user, sized by largura and altura; null on any failure.
        /// </summary>
        public async Task<IEnumerable<Video>> GetAssistidos(PesquisarVideosDto obj)
        {
            IEnumerable<Video> videos = null;

            try
            {
                using (HttpClient ctx = _httpClient)
                {
                    // E.g. idUsuario 7, largura 640, altura 360 gives
                    // "videos/Get_Assistidos?idUsuario=7&largura=640&altura=360"; idCategoria and
                    // nomeDescricao in the DTO are ignored.
                    string stringUri = GetAssistidosPath + "?"
                        + "idUsuario=" + obj.idUsuario
                        + "&largura=" + obj.largura
                        + "&altura=" + obj.altura;

                    HttpResponseMessage message = await ctx.GetAsync(stringUri);

                    if (message.IsSuccessStatusCode)
                    {
                        using (var stream = message.Content.ReadAsStreamAsync().Result)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                var resultado = reader.ReadToEndAsync().Result;

                                // A JSON null body returns null too, the same as a failure.
                                videos = JsonConvert.DeserializeObject<IEnumerable<Video>>(resultado);
                            }
                        }
                    }
                    else
                    {
                        TreatException(message);
                    }
                }

                return videos;
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Favourite videos for the user; null on any failure.
        /// </summary>
        public async Task<IEnumerable<Video>> GetFavoritos(PesquisarVideosDto obj)
        {
            IEnumerable<Video> videos = null;

            try
            {
                using (HttpClient ctx = _httpClient)
                {
                    // Same query as GetAssistidos on the favourites route; the two are built
                    // separately, so a change to one query format does not carry over to the
                    // other.
                    string stringUri = GetFavoritosPath + "?"
                        + "idUsuario=" + obj.idUsuario
                        + "&largura=" + obj.largura
                        + "&altura=" + obj.altura;

                    HttpResponseMessage message = await ctx.GetAsync(stringUri);

                    if (message.IsSuccessStatusCode)
                    {
                        using (var stream = message.Content.ReadAsStreamAsync().Result)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                var resultado = reader.ReadToEndAsync().Result;

                                videos = JsonConvert.DeserializeObject<IEnumerable<Video>>(resultado);
                            }
                        }
                    }
                    else
                    {
                        // Whether this throws or returns, the caller gets null.
                        TreatException(message);
                    }
                }

                return videos;
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Videos similar by category only; the user id is not sent.
        /// </summary>
        public async Task<IEnumerable<Video>> Get_Similar(PesquisarVideosDto obj)
        {
            IEnumerable<Video> videos = null;

            try
            {
                using (HttpClient ctx = _httpClient)
                {
                    // E.g. idCategoria 3 with largura 640 and altura 360 gives
                    // "videos/Get_Similar?idCategoria=3&largura=640&altura=360".
                    string stringUri = GetSimilarPath + "?"
                        + "idCategoria=" + obj.idCategoria
                        + "&largura=" + obj.largura
                        + "&altura=" + obj.altura;

                    HttpResponseMessage message = await ctx.GetAsync(stringUri);

                    if (message.IsSuccessStatusCode)
                    {
                        using (var stream = message.Content.ReadAsStreamAsync().Result)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                var resultado = reader.ReadToEndAsync().Result;

                                // A body that is not a JSON array of videos becomes null through
                                // the second catch.
                                videos = JsonConvert.DeserializeObject<IEnumerable<Video>>(resultado);
                            }
                        }
                    }
                    else
                    {
                        TreatException(message);
                    }
                }

                return videos;
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the GetAllPath response as categories, the entity type of this repository.
        /// </summary>
        public async Task<IEnumerable<Categoria>> GetMenuItems()
        {
            IEnumerable<Categoria> categorias = null;

            try
            {
                using (HttpClient ctx = _httpClient)
                {
                    // The route is sent as it stands, so the same full category list comes back
                    // for every caller.
                    string stringUri = GetAllPath;

                    HttpResponseMessage message = await ctx.GetAsync(stringUri);

                    if (message.IsSuccessStatusCode)
                    {
                        using (var stream = message.Content.ReadAsStreamAsync().Result)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                var resultado = reader.ReadToEndAsync().Result;

                                // Parses into Categoria, unlike the other readers here, which
                                // parse Video.
                                categorias = JsonConvert.DeserializeObject<IEnumerable<Categoria>>(resultado);
                            }
                        }
                    }
                    else
                    {
                        // Any exception from here is swallowed by the catches below, so a menu
                        // that fails to load shows up only as null.
                        TreatException(message);
                    }
                }

                return categorias;
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The id is a path segment, e.g. "videos/GetVideo/12".
        /// </summary>
        public async Task<Video> GetVideo(int idVideo)
        {
            Video video = null;

            try
            {
                using (HttpClient ctx = _httpClient)
                {
                    string stringUri = GetVideoPath + "/" + idVideo;

                    HttpResponseMessage message = await ctx.GetAsync(stringUri);

                    if (message.IsSuccessStatusCode)
                    {
                        using (var stream = message.Content.ReadAsStreamAsync().Result)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                var resultado = reader.ReadToEndAsync().Result;

                                // A JSON null body also gives null, so null here means a
                                // non-success status, a failed request or an empty answer.
                                video = JsonConvert.DeserializeObject<Video>(resultado);
                            }
                        }
                    }
                    else
                    {
                        TreatException(message);
                    }
                }

                return video;
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Both ids are path segments in this order, e.g. "videos/GetProximoVideo/12/7".
        /// </summary>
        public async Task<Video> GetProximoVideo(int idVideo, int idUsuario)
        {
            Video video = null;

            try
            {
                using (HttpClient ctx = _httpClient)
                {
                    // idVideo comes first, so GetProximoVideo(12, 7) and GetProximoVideo(7, 12)
                    // request different routes.
                    string stringUri = GetProximoVideoPath + "/" + idVideo + "/" + idUsuario;

                    HttpResponseMessage message = await ctx.GetAsync(stringUri);

                    if (message.IsSuccessStatusCode)
                    {
                        using (var stream = message.Content.ReadAsStreamAsync().Result)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                var resultado = reader.ReadToEndAsync().Result;

                                video = JsonConvert.DeserializeObject<Video>(resultado);
                            }
                        }
                    }
                    else
                    {
                        // The next video stays null after this, whether or not TreatException
                        // throws.
                        TreatException(message);
                    }
                }

                return video;
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike the readers above, this returns false on a non-success status and rethrows
        /// failures as HttpRequestException.
        /// </summary>
        public async Task<bool> SetFavoritos(Favoritos obj)
        {
            try
            {
                // Serialized before the client is obtained, so a serialization error reaches the
                // catches without any request being sent.
                StringContent conteudo = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");

                HttpResponseMessage message;
                // Only the send is inside the using block; the status and body are read after it
                // closes.
                using (HttpClient ctx = _httpClient)
                {
                    message = await ctx.PostAsync(SetFavoritosPath, conteudo);
                }

                if (message.IsSuccessStatusCode)
                {
                    using (var stream = message.Content.ReadAsStreamAsync().Result)
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            var resultado = reader.ReadToEndAsync().Result;

                            // The server body must be a JSON boolean such as true; any other body
                            // throws here and comes back as HttpRequestException.
                            return JsonConvert.DeserializeObject<bool>(resultado);
                        }
                    }
                }
                else
                {
                    // With no TreatException call, this false is the only sign of a non-success
                    // status.
                    return false;
                }
            }
            catch (HttpRequestException h)
            {
                // Rethrowing a new exception keeps only the message; the inner exception and stack
                // trace are lost.
                throw new HttpRequestException(h.Message);
            }
            catch (System.Exception s)
            {
                // JSON and other errors are also surfaced as HttpRequestException, so callers need
                // to catch only that type.
                throw new HttpRequestException(s.Message);
            }
        }

        /// <summary>
        /// Posts the whole Video as JSON to record it as watched; same result and error rules as
        /// SetFavoritos.
        /// </summary>
        public async Task<bool> GravaAssistido(Video obj)
        {
            try
            {
                // The full Video object goes in the body, not just its id.
                StringContent conteudo = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");

                HttpResponseMessage message;
                using (HttpClient ctx = _httpClient)
                {
                    // GravaAssistidoPath is a get-only property, so this route is fixed at
                    // "videos/GravaAssistido".
                    message = await ctx.PostAsync(GravaAssistidoPath, conteudo);
                }

                if (message.IsSuccessStatusCode)
                {
                    using (var stream = message.Content.ReadAsStreamAsync().Result)
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            var resultado = reader.ReadToEndAsync().Result;

                            // True or false as the server decides; a body that is not a JSON
                            // boolean becomes HttpRequestException through the second catch.
                            return JsonConvert.DeserializeObject<bool>(resultado);
                        }
                    }
                }
                else
                {
                    // A non-success status gives false without any exception.
                    return false;
                }
            }
            catch (HttpRequestException h)
            {
                throw new HttpRequestException(h.Message);
            }
            catch (System.Exception s)
            {
                // Serialization and parsing errors both surface here with only their message kept.
                throw new HttpRequestException(s.Message);
            }
        }

        /// <summary>
        /// Posts the rating as JSON; false on a non-success status, HttpRequestException on any
        /// failure.
        /// </summary>
        public async Task<bool> SetRating(Avaliacao obj)
        {
            try
            {
                // Avaliacao is serialized as it is, so its public shape decides what the server
                // receives.
                StringContent conteudo = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");

                HttpResponseMessage message;
                using (HttpClient ctx = _httpClient)
                {
                    message = await ctx.PostAsync(SetRatingPath, conteudo);
                }

                if (message.IsSuccessStatusCode)
                {
                    using (var stream = message.Content.ReadAsStreamAsync().Result)
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            var resultado = reader.ReadToEndAsync().Result;

                            // The server's boolean is returned as it stands; false can also come
                            // from a successful call.
                            return JsonConvert.DeserializeObject<bool>(resultado);
                        }
                    }
                }
                else
                {
                    // A non-success status also gives false, so false alone does not show whether
                    // the request succeeded.
                    return false;
                }
            }
            catch (HttpRequestException h)
            {
                throw new HttpRequestException(h.Message);
            }
            catch (System.Exception s)
            {
                // Every other failure, including a null-related error while serializing, is
                // rethrown as HttpRequestException.
                throw new HttpRequestException(s.Message);
            }
        }

        #endregion
    }
}
