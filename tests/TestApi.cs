using System;
using Api;
using dalveTro.Domain.Constants;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace dalveTro.Tests
{
    /// <summary>The API stand-in, started once in this process, with the settings pointed at it.</summary>
    public static class TestApi
    {
        private static readonly Lazy<string> _url = new Lazy<string>(() =>
        {
            var url = ApiServer.Start().Result.Url;
            Configuracao.UrlApi = url + "api/";
            Configuracao.UrlHub = url;
            return url;
        });

        public static string Url => _url.Value;
    }
}
