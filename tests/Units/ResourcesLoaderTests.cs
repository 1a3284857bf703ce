/*
 * Checks ResourcesLoader's sprite cache against PNG files written into a fresh copy of Resources.
 * Each test writes images under Images/ in a folder with a random name and loads them by that
 * folder and file name. It follows GetCount, which grows by one per newly cached image, across
 * hits, reloads, uncached backgrounds and remembered misses. The second test boots the game and
 * shows the cache kept through a GoToScene to MyPage but emptied, with its textures destroyed, by
 * the change to the item screen.
 */
using System;
using System.IO;
using Evolve.Util;
using UnityEngine;
using Xunit;

namespace Units
{
	public class ResourcesLoaderTests : UnitTest
	{
		// a folder of its own under Images/, as the static cache outlives a test
		readonly string dir = "U" + Guid.NewGuid().ToString("N");

		static byte[] Png()
		{
			// The image is 4x2. Red is set at (0,0) and half-transparent blue at (3,1); the other
			// pixels are left as the new texture holds them.
			Texture2D tex = new Texture2D(4, 2, TextureFormat.RGBA32, false);
			tex.SetPixel(0, 0, new Color(1f, 0f, 0f, 1f));
			tex.SetPixel(3, 1, new Color(0f, 0f, 1f, 0.5f));
			return tex.EncodeToPNG();
		}

		string Image(string resources, string file)
		{
			// The same PNG bytes are written whatever the extension, and the full path is returned
			// so a test can delete the file.
			Write(resources, Path.Combine("Images", dir, file), Png());
			return Path.Combine(resources, "Images", dir, file);
		}

		[Fact]
		public void Sprite_FromResourcesBytes_IsCached_AMissIsRemembered_AndAMissingBundleGivesNull()
		{
			string res = Resources();
			Init(res);
			string icon = Image(res, "icon.bytes");
			// Counts are taken relative to this start, as the static cache may already hold
			// entries.
			int count = ResourcesLoader.GetCount();

			Sprite sprite = ResourcesLoader.Load2DSprite(dir, "icon");
			// The name icon finds icon.bytes. The sprite keeps the image's size and name and uses
			// point filtering.
			Assert.Equal((4f, 2f, "icon", FilterMode.Point), (sprite.rect.width, sprite.rect.height, sprite.name, sprite.texture.filterMode));
			Assert.Equal(new Color(1f, 0f, 0f, 1f), sprite.texture.GetPixel(0, 0));
			// Alpha 0.5 × 255 = 127.5, which reads back as 128.
			Assert.Equal(128, ((Color32)sprite.texture.GetPixel(3, 1)).a);
			Assert.Equal(count + 1, ResourcesLoader.GetCount());

			File.Delete(icon); // a hit does not read the file again
			Assert.Same(sprite.texture, ResourcesLoader.Load2DSprite(dir, "icon").texture);
			Assert.Equal(count + 1, ResourcesLoader.GetCount());

			// a texture destroyed elsewhere is loaded again
			Image(res, "icon.bytes");
			UnityEngine.Object.DestroyImmediate(sprite.texture, false);
			Assert.True(ResourcesLoader.Load2DSprite(dir, "icon").texture != null);
			// The entry stays, since the count is unchanged, but its destroyed texture is noticed
			// and the file is read again.
			Assert.Equal(count + 1, ResourcesLoader.GetCount());

			// a .png name is loaded as a texture
			Image(res, "pic.png");
			Assert.Equal(4, ResourcesLoader.Load2DSprite(dir, "pic.png").texture.width);
			Assert.Equal(count + 2, ResourcesLoader.GetCount());

			// a background is never cached
			Image(res, "bg_sky.bytes");
			// Two loads of bg_sky give two distinct textures and add no entry.
			Assert.NotSame(ResourcesLoader.Load2DSprite(dir, "bg_sky").texture, ResourcesLoader.Load2DSprite(dir, "bg_sky").texture);
			Assert.Equal(count + 2, ResourcesLoader.GetCount());

			// a miss is remembered: the file that comes later is not read
			Assert.Null(ResourcesLoader.Load2DSprite(dir, "late"));
			Image(res, "late.bytes");
			Assert.Null(ResourcesLoader.Load2DSprite(dir, "late"));
			// LoadTexture also gives null for the remembered miss.
			Assert.Null(ResourcesLoader.LoadTexture(dir, "late", 4, 2));

			// No bundle for chara 1 exists in this setup, so both bundle loads give null.
			Assert.Null(ResourcesLoader.Load2DSpriteAB(ProjectABUtil.GetNameByChara(1), "icon"));
			Assert.Null(ResourcesLoader.LoadTextAssetAB(ProjectABUtil.GetNameByChara(1), "icon"));
		}

		[Fact]
		public void ScreenChange_WithTheFadeEmptiesTheCacheAndDestroysItsTextures()
		{
			string res = Resources();
			Image(res, "icon.bytes");
			Boot(res);
			Texture2D tex = ResourcesLoader.Load2DSprite(dir, "icon").texture;

			SceneManager.Instance.GoToScene(SceneConfig.SCENE_MYPAGE, false);
			EngineHost.Run(2f);
			Assert.False(SceneManager.Instance.isSceneLoad);
			// A GoToScene with false reaches MyPage within 2 s and leaves the cached texture in
			// place.
			Assert.Same(tex, ResourcesLoader.Load2DSprite(dir, "icon").texture);

			Host.Execute("tap ItemButton");
			EngineHost.Run(3f);
			Assert.Equal(SceneConfig.PATH_ITEM, SceneManager.Instance.GetNowScene().GetScenePath());
			// tex == null uses Unity's check, which is true once the texture is destroyed.
			Assert.True(tex == null);
			Assert.Equal(0, ResourcesLoader.GetCount());
			Assert.NotSame(tex, ResourcesLoader.Load2DSprite(dir, "icon").texture);
		}
	}
}
