/*
 * Holds the user claims read from a JWT and turns a token string into such a user. ToApiUser
 * decodes the token into ApiUser or a subclass. It gives null for a blank, undecodable or expired
 * token, so a null result means there is no usable user.
 */
using JWT.Builder;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using System;
using System.Collections.Generic;

namespace dralaVia.Mobile.Core.Models
{
    public class ApiUser : IApplicationUser
    {
        public Guid Id { get; set; }
        public string Nom { get; set; }
        public string Prenom { get; set; }
        public string Mail { get; set; }
        public string Mobile { get; set; }
        public string Nni { get; set; }
        public bool IsInterne { get; set; }
        public Guid? ParentId { get; set; }
        public IEnumerable<int> Plaques { get; set; }
        public IEnumerable<string> Roles { get; set; }
        public int AuthorizedFeatures { get; set; }
        public int TypeInterVALNODEX { get; set; }
        public int TypeInterER { get; set; }
        public int TypeInterBrcht { get; set; }
        public HabilitationsFlags HabilitationsFlags { get; set; }

        public List<int> CanSubmitFicheComptageByPlaque { get; set; }

        /// <summary>
        /// Named like the JWT exp, iat and iss claims so decoding fills them; exp is in seconds
        /// since the Unix epoch.
        /// </summary>
        public int exp { get; set; }
        public int iat { get; set; }
        public string iss { get; set; }
    }

    public static class ApiUserHelpers
    {
        static readonly DateTime UnixUtcTs = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static ApiUser ToApiUser(this string token) => ToApiUser<ApiUser>(token);

        public static T ToApiUser<T>(this string token) where T : ApiUser
        {
            if (string.IsNullOrWhiteSpace(token))
                return null;

            try
            {
                var apiUser = new JwtBuilder().Decode<T>(token);
                // If now is 1000.6 seconds after the epoch, it rounds to 1001; an exp of 1001 or
                // less returns null, and an exp of 1002 returns the user.
                var expTS = (DateTime.UtcNow - UnixUtcTs).TotalSeconds;
                return Math.Round(expTS) >= apiUser.exp ? null : apiUser;
            }
            catch (Exception) { /*implicit return below*/ }

            return null;
        }
    }
}
