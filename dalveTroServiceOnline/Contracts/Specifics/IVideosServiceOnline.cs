/*
 * Service contract typed over Categoria that mostly serves Video data. It provides menu items,
 * searches driven by PesquisarVideosDto, similar, favorite and watched lists, and single and next
 * video lookups. SetFavoritos, SetRating and GravaAssistido are writes that report success as a
 * bool.
 */
using dalveTro.Domain.Dto;
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace dalveTro.Service.Online.Contracts.Specifics
{
    public interface IVideosServiceOnline : IServiceBaseOnline<Categoria>, IDisposable
    {
        Task<IEnumerable<Categoria>> GetMenuItems();
        Task<IEnumerable<Video>> GetVideos(PesquisarVideosDto obj);
        Task<Video> GetVideo(int idVideo);
        /// <summary>
        /// Needs a user id besides the current video id.
        /// </summary>
        Task<Video> GetProximoVideo(int idVideo, int idUsuario);
        Task<IEnumerable<Video>> Get_Similar(PesquisarVideosDto obj);
        Task<bool> SetFavoritos(Favoritos obj);
        Task<bool> SetRating(Avaliacao obj);
        Task<bool> GravaAssistido(Video obj);
        Task<Video> GetDadosVideo(PesquisarVideosDto obj);
        Task<IEnumerable<Video>> GetFavoritos(PesquisarVideosDto obj);
        Task<IEnumerable<Video>> GetAssistidos(PesquisarVideosDto obj);
    }
}
