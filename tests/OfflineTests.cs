using System;
using System.IO;
using System.Linq;
using System.Reflection;
using dalveTro.Contracts.Repository.Offline.Config;
using dalveTro.Contracts.Repository.Offline.LocalDatabase;
using dalveTro.Domain.Entities;
using dalveTro.Repository.Offline.Specifics;
using SQLite.Net.Interop;
using SQLite.Net.Platform;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace dalveTro.Tests
{
    public class OfflineTests
    {
        private class TestConfig : IRepositoryConfig
        {
            public ISQLitePlatform Plataforma { get; } = new SQLitePlatformGeneric();
            public string Diretorio { get; } = Directory.CreateTempSubdirectory().FullName;
        }

        /// <summary>Only what DependencyService reads with no device: the loaded assemblies, for their [Dependency] attributes.</summary>
        public class AssembliesOnly : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args) =>
                method.Name == nameof(IPlatformServices.GetAssemblies) ? AppDomain.CurrentDomain.GetAssemblies() : throw new NotSupportedException(method.Name);
        }

        private static SolicitacaoRepositoryOffline NewRepository()
        {
            try { _ = Device.PlatformServices; }
            catch (InvalidOperationException) { Device.PlatformServices = DispatchProxy.Create<IPlatformServices, AssembliesOnly>(); }
            DependencyService.RegisterSingleton<IRepositoryConfig>(new TestConfig());
            return new SolicitacaoRepositoryOffline(DependencyService.Get<ILocalDatabaseRepository>(DependencyFetchTarget.NewInstance));
        }

        private static Solicitacao[] Seed(SolicitacaoRepositoryOffline repository, params int[] status) =>
            repository.Insert(status.Select(s => new Solicitacao { IdUsuario = 1, IdStatus = s, Descricao = "s" + s })).ToArray();

        [Fact]
        public void Insert_update_get_and_delete_on_a_fresh_database()
        {
            var repository = NewRepository();
            var one = repository.Insert(new Solicitacao { IdUsuario = 7, IdStatus = 1, Descricao = "sofá" });
            var lazy = repository.Insert(new[] { new Solicitacao { IdStatus = 2 }, new Solicitacao { IdStatus = 3 } });
            Assert.Single(repository.GetAll());
            var many = lazy.ToList();
            Assert.Equal(3, repository.GetAll().Count());

            one.Descricao = "mesa";
            repository.Update(one);
            Assert.Equal("mesa", repository.GetById(one.Id).Descricao);
            Assert.Equal(7, repository.GetBy(s => s.Id == one.Id).Single().IdUsuario);
            Assert.Null(repository.GetById(999));

            repository.Delete(one);
            Assert.Null(repository.GetById(one.Id));
            repository.Delete(many);
            Assert.Empty(repository.GetAll());
        }

        [Fact]
        public void Filter_order_and_page_read_back_view_objects()
        {
            var repository = NewRepository();
            var rows = Seed(repository, 1, 2, 1, 2, 1);

            Assert.Equal(3, repository.GetAll(s => s.IdStatus == 1).Count());
            Assert.Equal(new[] { 1, 1, 1, 2, 2 }, repository.GetAll(s => true, s => s.IdStatus == 2).Select(s => s.IdStatus));
            Assert.Equal(new[] { rows[2].Id, rows[3].Id }, repository.GetWithPagination(2, 2).Select(s => s.Id));
            Assert.Equal(new[] { rows[2].Id, rows[4].Id }, repository.GetWithPagination(1, 5, s => s.IdStatus == 1).Select(s => s.Id));
            Assert.Equal(new[] { 2, 2 }, repository.GetWithPagination(3, 2, s => s.Id > 0, s => s.IdStatus == 2).Select(s => s.IdStatus));
            Assert.Empty(repository.GetWithPagination(9, 2));
        }
    }
}
