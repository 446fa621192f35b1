/*
 * Exercises the offline Solicitacao repository against a local database created new for each test.
 * NewRepository points Platform at a new temporary directory and asks DependencyService for a new
 * ILocalDatabaseRepository, so no rows carry over between tests. Seed inserts one Solicitacao per
 * given status and returns the inserted rows with their assigned ids. The tests then cover single
 * and batch insert, update and delete, lookups by id and predicate, and filtered, ordered and
 * paged reads.
 */
using System.IO;
using System.Linq;
using dalveTro.Contracts.Repository.Offline.LocalDatabase;
using dalveTro.Domain.Entities;
using dalveTro.Repository.Offline.Specifics;
using Host;
using Xamarin.Forms;
using Xunit;

namespace dalveTro.Tests
{
    public class OfflineTests
    {
        /// <summary>The repository as the app gets it, on a device whose data folder is new.</summary>
        private static SolicitacaoRepositoryOffline NewRepository()
        {
            Platform.Init(Directory.CreateTempSubdirectory().FullName);
            // NewInstance is used instead of the default global instance, so each repository gets
            // its own database object rather than one tied to an earlier test's folder.
            return new SolicitacaoRepositoryOffline(DependencyService.Get<ILocalDatabaseRepository>(DependencyFetchTarget.NewInstance));
        }

        private static Solicitacao[] Seed(SolicitacaoRepositoryOffline repository, params int[] status) =>
            repository.Insert(status.Select(s => new Solicitacao { IdUsuario = 1, IdStatus = s, Descricao = "s" + s })).ToArray();

        [Fact]
        public void Insert_update_get_and_delete_on_a_fresh_database()
        {
            var repository = NewRepository();
            var one = repository.Insert(new Solicitacao { IdUsuario = 7, IdStatus = 1, Descricao = "sofá" });
            var many = new[] { new Solicitacao { IdStatus = 2 }, new Solicitacao { IdStatus = 3 } };
            repository.Insert(many);
            Assert.Equal(3, repository.GetAll().Count());

            one.Descricao = "mesa";
            repository.Update(one);
            Assert.Equal("mesa", repository.GetById(one.Id).Descricao);
            many[1].Descricao = "cama";
            repository.Update(many);
            Assert.Equal("cama", repository.GetById(many[1].Id).Descricao);
            Assert.Equal(7, repository.GetBy(s => s.Id == one.Id).Single().IdUsuario);
            // An id that was never inserted yields null rather than an exception.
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
            // The second argument orders by a bool key, and false sorts before true. So rows whose
            // IdStatus is not 2 come first, giving 1, 1, 1, 2, 2.
            Assert.Equal(new[] { 1, 1, 1, 2, 2 }, repository.GetAll(s => true, s => s.IdStatus == 2).Select(s => s.IdStatus));
            // Pages count from 1: page 2 of size 2 skips the first two rows and returns the third
            // and fourth, rows[2] and rows[3].
            Assert.Equal(new[] { rows[2].Id, rows[3].Id }, repository.GetWithPagination(2, 2).Select(s => s.Id));
            Assert.Equal(new[] { rows[2].Id, rows[4].Id }, repository.GetWithPagination(1, 5, s => s.IdStatus == 1).Select(s => s.Id));
            Assert.Equal(new[] { 2, 2 }, repository.GetWithPagination(3, 2, s => s.Id > 0, s => s.IdStatus == 2).Select(s => s.IdStatus));
            // Page 9 of size 2 starts past the five seeded rows, so the result is empty rather
            // than an error.
            Assert.Empty(repository.GetWithPagination(9, 2));
        }
    }
}
