/*
 * Declares an online video repository that uses Categoria for its base contract, while every added
 * member except GetMenuItems works with Video. It has searches and similar-video lists driven by
 * PesquisarVideosDto, single-video and next-video lookups, and favourite and watched listings.
 * Bool-returning calls record favourites, ratings and watched videos.
 */
using dalveTro.Domain.Dto;
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace dalveTro.Repository.Online.Contracts.Specifics
{
    public interface IVideosRepositoryOnline : IRepositoryBaseOnline<Categoria>, IDisposable
    {
        #region action e ambiente dos videos


        Task<IEnumerable<Categoria>> GetMenuItems();

        Task<IEnumerable<Video>> GetVideos(PesquisarVideosDto obj);

        Task<IEnumerable<Video>> Get_Similar(PesquisarVideosDto obj);

        Task<Video> GetVideo(int idVideo);

        Task<Video> GetProximoVideo(int idVideo, int idUsuario);

        Task<bool> SetFavoritos(Favoritos obj);

        Task<bool> SetRating(Avaliacao obj);

        Task<bool> GravaAssistido(Video obj);

        Task<Video> GetDadosVideo(PesquisarVideosDto obj);

        Task<IEnumerable<Video>> GetFavoritos(PesquisarVideosDto obj);

        Task<IEnumerable<Video>> GetAssistidos(PesquisarVideosDto obj);

        #endregion
    }
}
