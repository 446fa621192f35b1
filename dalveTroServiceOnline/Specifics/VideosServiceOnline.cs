/*
 * Serves video browsing over ServiceBaseOnline<Categoria>, so inherited generic operations work on
 * Categoria while the added methods return Video items, Categoria lists or bool flags from
 * IVideosRepositoryOnline. Every added method awaits the repository method of the same name with
 * the same arguments and returns its result unchanged. Five of the queries take a
 * PesquisarVideosDto, passed on as the same reference for the repository to read.
 */
using dalveTro.Domain.Dto;
using dalveTro.Domain.Entities;
using dalveTro.Repository.Online.Contracts.Specifics;
using dalveTro.Service.Online.Base;
using dalveTro.Service.Online.Contracts.Specifics;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace dalveTro.Service.Online.Specifics
{
    public class VideosServiceOnline : ServiceBaseOnline<Categoria>, IVideosServiceOnline
    {
        /// <summary>
        /// One repository instance serves both the base class and this typed field, so both work
        /// against the same object.
        /// </summary>
        private IVideosRepositoryOnline _videoRepository;

        public VideosServiceOnline(IVideosRepositoryOnline repositoryBase) : base(repositoryBase)
        {
            this._videoRepository = repositoryBase;
        }


        public async Task<IEnumerable<Video>> GetVideos(PesquisarVideosDto obj)
        {
            // The DTO's contents are not checked here; a null obj reaches the repository as is.
            return await _videoRepository.GetVideos(obj);
        }

        public async Task<IEnumerable<Video>> GetFavoritos(PesquisarVideosDto obj)
        {
            return await _videoRepository.GetFavoritos(obj);
        }

        public async Task<IEnumerable<Video>> GetAssistidos(PesquisarVideosDto obj)
        {
            return await _videoRepository.GetAssistidos(obj);
        }

        public async Task<Video> GetDadosVideo(PesquisarVideosDto obj)
        {
            // Returns a single Video rather than a sequence, though it takes the same DTO as the
            // list queries.
            return await _videoRepository.GetDadosVideo(obj);
        }

        public async Task<IEnumerable<Video>> Get_Similar(PesquisarVideosDto obj)
        {
            return await _videoRepository.Get_Similar(obj);
        }

        /// <summary>
        /// Takes no arguments and yields Categoria items, the base type's entity.
        /// </summary>
        public async Task<IEnumerable<Categoria>> GetMenuItems()
        {
            return await _videoRepository.GetMenuItems();
        }
        
        public async Task<Video> GetVideo(int idVideo)
        {
            return await _videoRepository.GetVideo(idVideo);
        }
        
        public async Task<Video> GetProximoVideo(int idVideo, int idUsuario)
        {
            // Order is idVideo then idUsuario; both are ints, so a swap compiles silently.
            return await _videoRepository.GetProximoVideo(idVideo, idUsuario);
        }

        public async Task<bool> SetFavoritos(Favoritos obj)
        {
            // The bool reported by the repository is returned without interpretation.
            return await _videoRepository.SetFavoritos(obj);
        }

        public async Task<bool> SetRating(Avaliacao obj)
        {
            return await _videoRepository.SetRating(obj);
        }

        public async Task<bool> GravaAssistido(Video obj)
        {
            // The whole Video object is handed over, not just its id.
            return await _videoRepository.GravaAssistido(obj);
        }

        internal override bool AddUpdateValidation(Categoria obj)
        {
            throw new NotImplementedException();
        }

        internal override bool AddUpdateValidation(IEnumerable<Categoria> obj)
        {
            throw new NotImplementedException();
        }

        internal override bool DeleteValidation(IEnumerable<Categoria> obj)
        {
            throw new NotImplementedException();
        }

        internal override bool DeleteValidation(Categoria obj)
        {
            throw new NotImplementedException();
        }

        internal override bool ReadValidation()
        {
            throw new NotImplementedException();
        }
    }
}
