/*
 * Reads the messages of one service and sends new ones through the API's chat routes. GetAll does
 * a GET on "chat/mensagens/{IdServico}" and reduces every failure to null. Enviar posts a reduced
 * copy of the message to "chat/mensagens/enviar" and rethrows failures as HttpRequestException.
 * GetByIdPath, PutPath and DeletePath are empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using dalveTro.Domain.Dto;
using dalveTro.Domain.Entities;
using dalveTro.Repository.Online.Contracts.Specifics;
using dalveTro.Service.Online.Base;
using Newtonsoft.Json;

namespace dalveTro.Repository.Online.Specifics
{
    public class MensagemRepositoryOnline:RepositoryBaseOnline<Mensagem>,IMensagemRepositoryOnline
    {

        public override string GetAllPath
        {
            get { return "chat/mensagens"; }
        }

        public override string GetByIdPath
        {
            get { return string.Empty; }
        }

        public override string PostPath
        {
            get { return "chat/mensagens/enviar"; }
        }

        public override string PutPath
        {
            get { return string.Empty; }
        }

        public override string DeletePath
        {
            get { return string.Empty; }
        }

        public async Task<IEnumerable<Mensagem>> GetAll(int IdServico)
        {
            try
            {
                using (var ctx = _httpClient)
                {
                    // The service id is the last path segment, e.g. IdServico 12 gives
                    // "chat/mensagens/12".
                    var path = this.GetAllPath + "/" + IdServico;
                    var response = await ctx.GetAsync(path);

                    if (response.IsSuccessStatusCode)
                    {
                        using (var receiveStream = response.Content.ReadAsStreamAsync().Result)
                        {
                            using (var readStream = new StreamReader(receiveStream))
                            {
                                return JsonConvert.DeserializeObject<IEnumerable<Mensagem>>(readStream.ReadToEndAsync().Result);
                            }
                        }
                    }
                    // An exception from TreatException is caught below as well, so this method
                    // only ever returns a list or null.
                    this.TreatException(response);
                }
                return null;
            }
            catch (HttpRequestException e)
            {
                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        public async Task<Mensagem> Enviar(Mensagem obj)
        {

            try
            {
                using(var ctx = this._httpClient)
                {
                    // Only EnviadaPor, IdServico and Texto are copied into the DTO, so any other
                    // field set on obj is never sent.
                    var nova = new NovaMensagemDto
                    {
                        EnviadaPor = obj.EnviadaPor,
                        IdServico = obj.IdServico,
                        Texto = obj.Texto
                    };
                    var content = new StringContent(JsonConvert.SerializeObject(nova), Encoding.UTF8, "application/json");
                    var response = await ctx.PostAsync(this.PostPath, content);

                    if (response.IsSuccessStatusCode)
                    {
                        using (var receiveStream = response.Content.ReadAsStreamAsync().Result)
                        {
                            using (var readStream = new StreamReader(receiveStream))
                            {
                                // The result is the server's Mensagem, not the obj passed in, so
                                // fields the server fills in appear only here.
                                return JsonConvert.DeserializeObject<Mensagem>(readStream.ReadToEndAsync().Result);
                            }
                        }
                    }
                    this.TreatException(response);
                }
                return null;
            }
            catch (HttpRequestException e)
            {
                // Both handlers replace the exception with a new HttpRequestException holding only
                // the message, so callers of Enviar catch one type.
                throw new HttpRequestException(e.Message);
            }
            catch (Exception e)
            {
                throw new HttpRequestException(e.Message);
            }

        }
    }
}
