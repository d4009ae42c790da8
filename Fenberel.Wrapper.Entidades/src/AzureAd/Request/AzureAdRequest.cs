/*
 * Holds Azure AD settings and derives two request bodies from them. GetTokenRequest turns client
 * id, scope and secret into a client-credentials form body, and InvitationRequest copies the
 * e-mail, redirect URL and send flag into an invitation payload. Each constructor reads the
 * settings once, so later changes to the AzureAdRequest do not reach bodies that already exist.
 */
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.AzureAd.Request
{
    public class AzureAdRequest
    {
        public string inviteRedirectUrl { get; set; } 
        public string azureLoginUrl { get; set; } 
        public string azureInviteUrl { get; set; } 
        public string azureMembersUrl { get; set; } 
        public string azureUserUrl { get; set; } 
        public string email { get; set; } //Mail a invitar 
        public string tenant { get; set; }
        public bool sendInvitationMessage { get; set; }
        public string clientId { get; set; } //App id
        public string scope { get; set; }
        public string clientSecret { get; set; }
        public string groupId { get; set; } //Groups Id

        public AzureAdRequest()
        {
        }
    }

    public class GetTokenRequest
    {
        public Dictionary<string, string> body { get; set; }

        public GetTokenRequest(AzureAdRequest azureAdRequest)
        {
            this.body = new Dictionary<string, string>()
            {
                { "client_id",azureAdRequest.clientId },
                {  "scope",azureAdRequest.scope},
                { "client_secret",azureAdRequest.clientSecret},
                {  "grant_type","client_credentials"},
            };
        }

        /// <summary>
        /// Form-encodes every pair as key=value&amp; using Uri.EscapeDataString, which leaves a
        /// trailing ampersand; for example, scope "a b" becomes scope=a%20b&amp;. A null clientId,
        /// scope or secret makes EscapeDataString throw ArgumentNullException. Each += builds a new
        /// string, and pairs follow dictionary enumeration order.
        /// </summary>
        public string GetEncodedBody()
        {
            string response = "";
            foreach (string key in this.body.Keys)
            {
                response += Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(this.body[key]) + "&";
            }
            return response;
        }

    }

    public class InvitationRequest
    {

        public string invitedUserEmailAddress { get; set; }
        public string inviteRedirectUrl { get; set; }
		public bool sendInvitationMessage { get; set; }

		public InvitationRequest(AzureAdRequest azureAdRequest)
        {
            this.invitedUserEmailAddress = azureAdRequest.email;
            this.inviteRedirectUrl = azureAdRequest.inviteRedirectUrl;
			this.sendInvitationMessage = azureAdRequest.sendInvitationMessage;
        }
    }
}
