/*
 * Downloads the logo images named by each "LogoImage" server message received while the component
 * is enabled. A coroutine fetches the images one after another from the lobby table base address.
 * Each image that loads without error and is more than 9 pixels tall becomes a sprite centred on
 * its pivot and is passed to the image saver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace QuavoRix
{
	public class GameLogoSpriteCollection : DynamicSpriteCollection
	{
		public ServerConnection serverConnection;

		string[] images;

		void OnEnable()
		{
			serverConnection.ServerMessageReceived += OnServerMessage;
		}

		void OnDisable()
		{
			serverConnection.ServerMessageReceived -= OnServerMessage;
		}

		void OnServerMessage(string cmd, string room, SFSObject dataObj)
		{
			if (cmd.Equals("LogoImage"))
			{
				LogoImageExtData data = new LogoImageExtData(dataObj);
				images = data.gameLogo;
				StartCoroutine(LoadImages());
			}
		}

		IEnumerator LoadImages()
		{
			for (int i = 0; i < images.Length; i++)
			{
				string url = QuavoRixStatics.BaseUrlLobbyTable + images[i];
				string localUri = string.Empty;
				WWW req = new WWW(string.IsNullOrEmpty(localUri) ? url : localUri);
				print("Downloading " + req.url);
				Texture2D tex = new Texture2D(1, 1, TextureFormat.Alpha8, false);

				yield return req;
				print("Download finiished " + req.error);
				if (string.IsNullOrEmpty(req.error) && req.texture.height > 9)
				{
					req.LoadImageIntoTexture(tex);
					tex.wrapMode = TextureWrapMode.Clamp;
					tex.filterMode = FilterMode.Bilinear;
					// The sprite key is the image's list index as text, so a failed image leaves a
					// gap; for example, keys "0" and "2" with no "1".
					this.AddSprite(i.ToString(), Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f)));

					if (string.IsNullOrEmpty(localUri))
						Download.SaveImage(url, tex);
				}
				req.Dispose();
			}
		}
	}
}
