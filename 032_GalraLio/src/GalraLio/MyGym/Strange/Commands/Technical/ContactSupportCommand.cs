using strange.extensions.command.impl;
using GalraLio.Shared.Core;
using GalraLio.Shared.Support;
using LanvoVel.Player.Saves;
using UnityEngine;

namespace GalraLio.MyGym.Strange.Commands.Technical
{
    public class ContactSupportCommand : Command
    {
        [Inject]
        public SupportRequest SupportRequest { get; set; }
        
        [Inject]
        public AppSettings AppSettings { get; set; }
        
        [Inject]
        public SessionData SessionData { get; set; }
        
        public override void Execute()
        {
            var email = AppSettings.Data.SupportEmail;
            var topic = SupportRequest.Topic;
            
            if (SupportRequest.IncludeProfileId)
            {
                topic += "; Profile ID: " + SessionData.Id;
            }
            
            if (SupportRequest.IncludeApplicationVersion)
            {
                topic += "; v." + Application.version;
            }

#if UNITY_ANDROID || UNITY_IPHONE || UNITY_EDITOR
            if (!string.IsNullOrEmpty(email))
            {
                Application.OpenURL("mailto:" + email + "?subject=" + MyEscapeURL(topic) + "&body=" +  MyEscapeURL(SupportRequest.Message));
            }
#endif
        }
        
        private string MyEscapeURL(string url)
     {
        return WWW.EscapeURL(url).Replace("+","%20");
     }
    }
}
