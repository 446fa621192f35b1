using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using dalveTro.Domain.Entities;
using dalveTro.Infra.Cross.Utils.ExceptionTreatment;
using dalveTro.Repository.Online.Specifics;
using dalveTro.Service.Online.Specifics;
using Xunit;

namespace dalveTro.Tests
{
    public class BaseTests
    {
        [Theory]
        [InlineData(HttpStatusCode.Unauthorized, "401 - Usuário não autorizado")]
        [InlineData(HttpStatusCode.Conflict, "409 - E-mail já cadastrado")]
        [InlineData(HttpStatusCode.NotFound, "Ocorreu um erro na solicitação, tente novamente")]
        public void TreatException_answers_by_status(HttpStatusCode status, string message)
        {
            var ex = Assert.Throws<HttpRequestException>(() => new DicaRepositoryOnline().TreatException(new HttpResponseMessage(status)));
            Assert.Equal(message, ex.Message);
        }

        [Fact]
        public async Task Solicitacao_validation_refuses_empty_delete_and_null_batch()
        {
            var service = new SolicitacaoServiceOnline(new SolicitacaoRepositoryOnline());
            var conflict = Assert.Throws<ConflictException>(() => service.DeleteValidation(new List<Solicitacao>()));
            Assert.Equal("Lista sem elementos.", conflict.Message);
            var ex = await Assert.ThrowsAsync<Exception>(() => service.Post((IEnumerable<Solicitacao>)null));
            Assert.IsType<Exception>(ex);
        }
    }
}
