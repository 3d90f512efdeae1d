/*
 * Fetches avatar textures from the injected SocialNetwork, wraps each in a centered sprite and
 * caches it by id for the lifetime of this loader.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenradex.Socials;
using UnityEngine;

namespace GalraLio.MyGym.Core.Social {
    public class AvatarLoader {
        private readonly IDictionary<string, Sprite> avatarsCache = new Dictionary<string, Sprite>();

        [Inject]
        public SocialNetwork SocialNetwork { get; set; }

        public async Task<Sprite> GetAvatarAsync(string id) {
            if (id == null) {
                return null;
            }

            // Only successful results are cached, so after a null texture the next call for that
            // id asks the network again.
            if (avatarsCache.ContainsKey(id)) {
                return avatarsCache[id];
            }

            var tex = await SocialNetwork.GetAvatar(id);

            if (tex == null) {
                return null;
            }

            var rect = new Rect(0f, 0f, tex.width, tex.height);
            var sprite = Sprite.Create(tex, rect, new Vector2(0.5f, 0.5f), 100);

            avatarsCache[id] = sprite;
            return sprite;
        }
    }
}
