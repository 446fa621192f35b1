/*
 * Checks the video service against fixed catalogue data for categories, search, single and similar
 * videos, the next video in a category, favourites, ratings, watched time and tips. The expected
 * ids and names come from the API's seeded data. User 3 is the user whose favourites, ratings and
 * watched list are changed and read back.
 */
using System.Linq;
using System.Threading.Tasks;
using dalveTro.Domain.Dto;
using dalveTro.Domain.Entities;
using dalveTro.Repository.Online.Specifics;
using dalveTro.Service.Online.Specifics;
using Xunit;

namespace dalveTro.Tests
{
    public class VideosTests
    {
        private readonly VideosServiceOnline _service;

        public VideosTests()
        {
            _ = TestApi.Url;
            _service = new VideosServiceOnline(new VideosRepositoryOnline());
        }

        [Fact]
        public async Task Categories_by_GetMenuItems_and_GetAll()
        {
            // The category order is part of the check, not just the set of names.
            Assert.Equal(new[] { "Futebol", "Vôlei", "Basquete" }, (await _service.GetMenuItems()).Select(c => c.Nome));
            Assert.Equal(3, (await _service.GetAll()).Count());
        }

        [Theory]
        [InlineData(0, "de praia", new[] { 3, 5 })]
        [InlineData(2, "", new[] { 4, 5, 6 })]
        [InlineData(0, "natação", new int[0])]
        public async Task Search_by_text_and_category(int idCategoria, string texto, int[] ids)
        {
            // The rows show that category 0 searches every category and that empty text applies no
            // text filter; "natação" matches nothing. Width and height are sent with the search
            // but play no part in the checks.
            var videos = await _service.GetVideos(new PesquisarVideosDto { idCategoria = idCategoria, idUsuario = 3, nomeDescricao = texto, largura = 640, altura = 360 });
            Assert.Equal(ids, videos.Select(v => v.Id));
        }

        [Fact]
        public async Task Video_address_and_similar_videos()
        {
            Assert.Equal("https://videos.example/futebol/falta.mp4", (await _service.GetVideo(2)).Url);
            // Asking for videos similar to category 3 returns videos 7, 8 and 9.
            Assert.Equal(new[] { 7, 8, 9 }, (await _service.Get_Similar(new PesquisarVideosDto { idCategoria = 3 })).Select(v => v.Id));
        }

        [Theory]
        [InlineData(1, 2)]
        [InlineData(3, 0)]
        public async Task Next_video_of_the_category_and_none_after_the_last(int idVideo, int proximo)
        {
            // A null result means there is no next video, and ?.Id ?? 0 maps it to 0. The data
            // expects that for video 3 in category 3.
            Assert.Equal(proximo, (await _service.GetProximoVideo(idVideo, 3))?.Id ?? 0);
        }

        [Fact]
        public async Task Favourites_set_unset_then_listed()
        {
            Assert.True(await _service.SetFavoritos(new Favoritos { IdVideo = 5, IdUsuario = 3, Favorito = true }));
            Assert.True(await _service.SetFavoritos(new Favoritos { IdVideo = 6, IdUsuario = 3, Favorito = true }));
            // Unsetting video 6 after setting it leaves only video 5 in the favourites list.
            Assert.True(await _service.SetFavoritos(new Favoritos { IdVideo = 6, IdUsuario = 3, Favorito = false }));
            Assert.Equal(new[] { 5 }, (await _service.GetFavoritos(new PesquisarVideosDto { idUsuario = 3 })).Select(v => v.Id));
        }

        [Fact]
        public async Task Rating_and_watched_time_seen_in_video_data_and_watched_list()
        {
            Assert.True(await _service.SetRating(new Avaliacao { IdVideo = 7, IdUsuario = 3, Nota = 4 }));
            Assert.True(await _service.GravaAssistido(new Video { Id = 7, IdUsuario = 3, TempoExecutado = "95" }));
            // Rating an unknown video returns false rather than throwing.
            Assert.False(await _service.SetRating(new Avaliacao { IdVideo = 99, IdUsuario = 3, Nota = 4 }));
            var dados = await _service.GetDadosVideo(new PesquisarVideosDto { idVideo = 7, idUsuario = 3 });
            // The rating and watched time recorded above are read back together from
            // GetDadosVideo.
            Assert.Equal((4, "95"), (dados.Avaliacao, dados.TempoExecutado));
            Assert.Equal(new[] { 7 }, (await _service.GetAssistidos(new PesquisarVideosDto { idUsuario = 3 })).Select(v => v.Id));
        }

        [Fact]
        public async Task Tips_listed()
        {
            var dicas = await new DicaServiceOnline(new DicaRepositoryOnline()).GetAll();
            // The tips come back as ids 1, 2 and 3 in that order.
            Assert.Equal(new[] { 1, 2, 3 }, dicas.Select(d => d.Id));
        }
    }
}
