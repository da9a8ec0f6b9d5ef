using System;
using System.Runtime.Serialization;
using belvaRix.Contracts.Api.Parameters;

namespace belvaRix.Contracts.Model
{
    /// <summary>
    /// Reply of the login: the JSON web token of the session.
    /// </summary>
    [DataContract]
    public class ApiLoginResults : IApiLoginResults
    {
        [DataMember(Order = 1)]
        public string JsonWebToken { get; set; }

        [DataMember(Order = 2)]
        public bool NeedPhoneValidation { get; set; }

        [DataMember(Order = 3)]
        [Obsolete("EPL-5780 : ne sert plus, à supprimer à partir du 17/05/2020")]
        public bool MustUpdateCompteurDisjoncteurDatas { get; set; }
    }

    /// <summary>
    /// Credentials posted to the login.
    /// </summary>
    [DataContract]
    public class LoginRequest
    {
        [DataMember(Order = 1)]
        public string Username { get; set; }

        [DataMember(Order = 2)]
        public string Password { get; set; }
    }
}
