/*
 * Loads textures, sprites, sprite sheets, text assets, materials and prefabs, either from
 * Resources under ResourcesConfig.LOCAL_IMAGE_PATH or from asset bundle files found through
 * DataManager, and keeps loaded objects in one static dictionary. Each loader builds a path key
 * and returns null at once if that key is in the not-found list. Otherwise it asks CheckCacheData:
 * a hit is fetched with the matching Get…Cache, a miss is loaded and stored through SetCache, and
 * a failed load is added to the not-found list. Bundles are opened per call and closed with
 * Unload(false) before returning. RefreshCache(true) destroys cached textures and empties the
 * dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;

namespace Evolve.Util
{
	/// <summary>
	/// All state is static and shared by every caller. It lives until the process ends, or until
	/// RefreshCache empties the dictionary.
	/// </summary>
	public static class ResourcesLoader
	{
		/// <summary>
		/// キャッシュ設定
		/// true		･･･　リソースのキャッシュを有効
		/// false		･･･　リソースのキャッシュを無効
		/// </summary>
		private static bool isCache = true;
		
		/// <summary>
		/// キャッシュクリア設定
		/// true		･･･　テクスチャ等はdestoryする
		/// false		･･･　テクスチャ等はdestoryしない
		/// </summary>
		private static bool isRefresh = true; 

		/// <summary>
		/// キャッシュデータを格納
		/// </summary>
		private static Dictionary<string, CACHE_DATA> cacheDataDic = new Dictionary<string, CACHE_DATA>();

		//リソースがみつからないパスを格納しておく
		private static List<string> notFoundPathList = new List<string>();
		
		/// <summary>
		/// キャッシュクラス
		/// </summary>
		private class CACHE_DATA
		{
			/// <summary>
			/// Insertion ordinal: SetCache gives each new entry one more than the highest index
			/// present, so the first entry gets 1; only GetCacheLastIndex reads it.
			/// </summary>
			public int index;
			/// <summary>
			/// Compared with the requested type in CheckCacheData, and used by RefreshCache to pick
			/// the entries whose objects are destroyed.
			/// </summary>
			public CACHE_TYPE        type;
			/// <summary>
			/// Held as object; CheckCacheData casts it to UnityEngine.Object so that a destroyed
			/// Unity object counts as a miss.
			/// </summary>
			public object obj;

		}
	
		/// <summary>
		/// キャッシュ情報のタイプ
		/// </summary>
		enum CACHE_TYPE
		{
			/// <summary>
			/// GetCachePath appends _obj, _mat or _tex by type, so one path can hold a prefab, a
			/// material and a texture at once without clashing.
			/// </summary>
			GAMEOBJECT=0,
			TEXTURE,
			MATERIAL
		}
		
		/// <summary>
		/// パスの設定
		/// </summary>
		/// <returns>The path.</returns>
		/// <param name="dirName">Dir name.</param>
		private static string GetPath( string dirName)
		{
			// An empty dirName yields the base path with no extra slash; dirName "ui" gives
			// LOCAL_IMAGE_PATH + "ui/".
			if ( dirName == string.Empty )
			{
				return ResourcesConfig.LOCAL_IMAGE_PATH;
			}

			return ResourcesConfig.LOCAL_IMAGE_PATH + dirName + "/";
		}

		/// <summary>
		/// PARTのAsset　Bandle保存は　DirかAssetだけにわける
		/// </summary>
		/// <returns>The asset bundle path.</returns>
		/// <param name="dirName">Dir name.</param>
		private static string GetAssetBundlePath(string dirName)
		{
			// Plain concatenation: the bundle name is appended to ASSETBUNDLE_DIR with no
			// separator added here.
			return ResourcesConfig.ASSETBUNDLE_DIR + dirName;
		}

		/// <summary>
		/// Resources内にあるtextureファイルをロード
		/// </summary>
		/// <returns>textureファイル</returns>
		/// <param name="dirName">Dir name.</param>
		/// <param name="fileName">File name.</param>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		public static Texture2D LoadTexture(string dirName, string fileName, int width, int height)
		{
			// The key keeps any .png extension even though Resources.Load below gets the path
			// without it, so "a.png" and "a" are cached under different keys.
			string path = GetPath( dirName ) + fileName;
			
			//for DEBUG
			if( notFoundPathList.Contains(path ) )
			{
				// A path that failed once stays listed for the life of the process, because
				// nothing in this class removes entries and RefreshCache leaves the list alone, so
				// later calls return null without retrying.
				return null;
			}

			Texture2D texture = null;
			// Sprite loaders build texture keys the same way, so a sprite load of this path and
			// this method share one cached texture.
			if ( CheckCacheData( path, CACHE_TYPE.TEXTURE ) )
			{
				EV_Debug.Log("Chache Hit path =" + path );
				texture = GetTextureCache( path );
			}
			else
			{
				// Names containing .png load as imported Texture2D assets; any other name is read
				// as raw image bytes in a TextAsset and decoded by CreateTexture. Contains matches
				// .png anywhere in the name, not only at the end.
				if ( fileName.Contains ( ".png" ) )
				{
					texture = Resources.Load( path.Replace( ".png", string.Empty ) ) as Texture2D;
					if ( texture == null )
					{
						notFoundPathList.Add(path);
						return null;
					}
					SetCache( path, texture, CACHE_TYPE.TEXTURE ); 
					// This branch returns before the name assignment below, so the texture keeps
					// the name the asset already had.
					return texture;
				}
						
				TextAsset textAsset = Resources.Load( path ) as TextAsset;
				if ( textAsset == null )
				{
					notFoundPathList.Add(path);
					return null;
				}
				
				
				//テクスチャの作成
				texture = CreateTexture( textAsset, FilterMode.Bilinear );
				// If SetCache declines (caching off, or the path contains bg or nocache), the
				// texture is still returned, but the next call decodes a fresh copy.
				SetCache( path, texture, CACHE_TYPE.TEXTURE );	
			}
			
			// Reached on a cache hit and after decoding; renaming a cached hit renames the shared
			// texture for every holder.
			texture.name = fileName;

			return texture;
		}

		/// <summary>
		/// Bundle counterpart of LoadTexture: the key is assetName/fileName, while the bundle file
		/// is found by mapping assetName through DataManager to a download content name.
		/// </summary>
		public static Texture2D LoadTextureAB(string assetName, string fileName, int width, int height)
		{
			//キャッシュパス生成
			string path = assetName + "/" + fileName;
			
			//for DEBUG
			if( notFoundPathList.Contains(path ) )
			{
				return null;
			}

			Texture2D texture = null;
			if ( CheckCacheData( path, CACHE_TYPE.TEXTURE ) )
			{
				EV_Debug.Log("Chache Hit path=" + path );
				texture = GetTextureCache( path );
			}
			else
			{
				// Runs only on a miss, so a cache hit touches neither DataManager nor the disk.
				string assetBundleName = DataManager.Instance.GetMDownloadContentNameByKey(assetName);

				//assetBundle読み込み
				AssetBundle ab = AssetBundle.LoadFromFile(GetAssetBundlePath(assetBundleName));
				// A missing bundle and a missing asset both mark the same assetName/fileName key
				// as not found.
				if ( ab == null )
				{
					notFoundPathList.Add(path);
					return null;
				}


				//ファイル読み込み
				if ( ab.Contains ( fileName + ".png" ) )
				{
					// The probe uses fileName + ".png" while LoadAsset gets fileName alone; a
					// bundle without that entry falls through to the TextAsset branch.
					texture = ab.LoadAsset<Texture2D>( fileName );
					if ( texture == null )
					{
						notFoundPathList.Add(path);
						ab.Unload(false);
						ab = null;
						return null;
					}

					// Every exit unloads with false, which releases the bundle file but keeps
					// already loaded assets alive, so the returned texture stays valid.
					ab.Unload(false);
					ab = null;

					SetCache( path, texture, CACHE_TYPE.TEXTURE ); 
					return texture;
				}
						
				// Without a .png entry, the bundle is read for raw image bytes in a TextAsset of
				// the same name.
				TextAsset textAsset = ab.LoadAsset<TextAsset>( fileName );
				if ( textAsset == null )
				{
					notFoundPathList.Add(path);
					ab.Unload(false);
					ab = null;
					return null;
				}
				
				
				//テクスチャの作成
				texture = CreateTexture( textAsset, FilterMode.Bilinear );
				SetCache( path, texture, CACHE_TYPE.TEXTURE );


				ab.Unload(false);
				ab = null;
			}
			
			//キャッシュされたデータを返す
			texture.name = fileName;
			
			return texture;
		}

		/// <summary>
		/// 2Dスプライトロード
		/// </summary>
		/// <returns>The 2D sprite.</returns>
		/// <param name="dirName">Dir name.</param>
		/// <param name="fileName">File name.</param>
		public static Sprite Load2DSprite( string dirName, string fileName, float pivotX = .5f, float pivotY = 0.5f )
		{
			//キャッシュパス生成
			string path =  GetPath( dirName ) + fileName;
			
			//for DEBUG
			if( notFoundPathList.Contains(path ) )
			{
				return null;
			}

			Texture2D texture = null;
			if ( CheckCacheData( path, CACHE_TYPE.TEXTURE ) )
			{
				EV_Debug.Log("Chache Hit path =" + path );
				texture = GetTextureCache( path );
			}
			else
			{
				if ( fileName.Contains ( ".png" ) )
				{
					texture = Resources.Load( path.Replace( ".png", string.Empty ) ) as Texture2D;
					if ( texture == null )
					{
						notFoundPathList.Add(path);
						return null;
					}
					SetCache( path, texture, CACHE_TYPE.TEXTURE ); 
				}
				else
				{
					TextAsset textAsset = Resources.Load( path ) as TextAsset;
					if ( textAsset == null )
					{
						notFoundPathList.Add(path);
						return null;
					}

					// Same load-or-cache flow as LoadTexture, except that decoded bytes use point
					// filtering unless the file is named exactly "detail".
					FilterMode filterMode = FilterMode.Point;
					// The comparison is exact: "detail" gets Bilinear, while "detail.bytes" or
					// "Detail" stays Point.
					if ( fileName == "detail" )
					{
						filterMode = FilterMode.Bilinear;
					}

					//テクスチャの作成

					texture = CreateTexture( textAsset, filterMode );
					SetCache( path, texture, CACHE_TYPE.TEXTURE );		
				}
			}
			
			texture.name = fileName;

			//テクスチャをスプライトにする
			
			Sprite sprite = Sprite.Create( texture, new Rect( 0.0f, 0.0f, texture.width, texture.height ), new Vector2( pivotX, pivotY ), 1.0f );

			// Sprite.Create runs on every call, even on a cache hit, so each call returns a new
			// Sprite over the shared texture. At 1 pixel per unit, a 64-pixel texture is 64 units
			// wide, and the default pivot is the centre.
			sprite.name = fileName;
			return sprite;
		}

		/// <summary>
		/// Same as Load2DSprite, but the texture comes from a bundle as in LoadTextureAB, and the
		/// sprite keeps the name Sprite.Create gives it.
		/// </summary>
		public static Sprite Load2DSpriteAB( string assetName, string fileName, float pivotX = .5f, float pivotY = 0.5f )
		{
			//キャッシュパス生成
			string path = assetName + "/" + fileName;
			
			//for DEBUG
			if( notFoundPathList.Contains(path ) )
			{
				return null;
			}

			Texture2D texture = null;
			if ( CheckCacheData( path, CACHE_TYPE.TEXTURE ) )
			{
				EV_Debug.Log("Chache Hit path=" + path );
				texture = GetTextureCache( path );
			}
			else
			{
				string assetBundleName = DataManager.Instance.GetMDownloadContentNameByKey(assetName);

				AssetBundle aBundle   = AssetBundle.LoadFromFile(GetAssetBundlePath(assetBundleName));
				if ( aBundle == null )
				{
					notFoundPathList.Add(path);
					return null;
				}


				if ( aBundle.Contains ( fileName + ".png" ) )
				{
					texture = aBundle.LoadAsset<Texture2D>( fileName );
					if ( texture == null )
					{
						notFoundPathList.Add(path);
						aBundle.Unload(false);
						aBundle = null;
						return null;
					}
					
					aBundle.Unload(false);
					aBundle = null;
					
					SetCache( path, texture, CACHE_TYPE.TEXTURE ); 
				}
				else
				{
					TextAsset textAsset = aBundle.LoadAsset<TextAsset>( fileName );
					if ( textAsset == null )
					{
						notFoundPathList.Add(path);
						aBundle.Unload(false);
						aBundle = null;
						return null;
					}
					
					FilterMode filterMode = FilterMode.Point;
					if ( fileName == "detail" )
					{
						filterMode = FilterMode.Bilinear;
					}
					
					//テクスチャの作成
					
					texture = CreateTexture( textAsset, filterMode );
					SetCache( path, texture, CACHE_TYPE.TEXTURE );	

					aBundle.Unload(false);
					aBundle = null;
				}
			}
			
			texture.name = fileName;
			
			//テクスチャをスプライトにする
			
			Sprite sprite = Sprite.Create( texture, new Rect( 0.0f, 0.0f, texture.width, texture.height ), new Vector2( pivotX, pivotY ), 1.0f );
			
			return sprite;
		}

		/// <summary>
		/// 2Dスプライトを複数ロード
		/// </summary>
		/// <returns>The 2D sprites.</returns>
		/// <param name="dirName">Dir name.</param>
		/// <param name="fileName">File name.</param>
		public static Sprite[] Load2DSprites( string dirName, string fileName, int width, int height, int padding = 0 )
		{
			//キャッシュパス生成
			string path = GetPath( dirName ) + fileName;
			
			//for DEBUG
			if( notFoundPathList.Contains(path ) )
			{
				return null;
			}

			Texture2D texture = null;
			if ( CheckCacheData( path, CACHE_TYPE.TEXTURE ) )
			{
				EV_Debug.Log("Chache Hit path=" + path );
				texture = GetTextureCache( path );
			}
			else
			{
				if ( fileName.Contains ( ".png" ) )
				{
					texture = Resources.Load( path.Replace( ".png", string.Empty  ) ) as Texture2D;
					if ( texture == null )
					{
						notFoundPathList.Add(path);
						return null;
					}
					SetCache( path, texture, CACHE_TYPE.TEXTURE ); 
				}
				else
				{
					TextAsset textAsset = Resources.Load( path ) as TextAsset;
					if ( textAsset == null )
					{
						notFoundPathList.Add(path);
						return null;
					}

					FilterMode filterMode = FilterMode.Point;
					if ( fileName == "detail" )
					{
						filterMode = FilterMode.Bilinear;
					}

					//テクスチャの作成
					
					texture = CreateTexture( textAsset, filterMode );
					SetCache( path, texture, CACHE_TYPE.TEXTURE );	
				}
			}
			
			texture.name = fileName;

			//テクスチャをスプライトにする

			//リストに変更
			List<Sprite> sprites = new List<Sprite>();
			
			//幅制御
			int w = (int)Math.Floor( (double)( texture.width / ( width + padding * 2 ) ) );
			// Cells per row and per column use integer division before Math.Floor, so the Floor
			// changes nothing; width + 2 * padding must be non-zero. A 256x128 texture with 64x64
			// cells and padding 0 gives w = 4, h = 2, eight sprites.
			int h = (int)Math.Floor( (double)( texture.height / ( height + padding * 2 ) ) );

			// When the texture is smaller than one cell, w or h is 0, the loop never runs and an
			// empty array is returned.
			int max = w * h;
			
			// Taking 2 from the cell size and adding 1 to padding keeps the stride width + 2 *
			// padding unchanged, but insets each rect one more pixel on every side; in the example
			// the stride stays 64 and each sprite is 62x62.
			width -= 2;
			height -= 2;
			padding++;
			
			for ( int i = 0; i < max; i++ )
			{
				int x = ( width + padding * 2 ) * ( i % w );
				// i / w is integer division, so it already gives the row; the i == 0 case also
				// yields row 0.
				int y = ( height + padding * 2 ) * ( i == 0 ? 0 : (int)Math.Floor( (double)( i / w ) ) );
				
				// Texture rows count up from the bottom, so the offset is flipped to make row 0
				// the top strip. In the example, i = 0 gives y = 128 - 64 - 0 = 64 and rect (1,
				// 65, 62, 62); i = 5 gives x = 64, y = 0 and rect (65, 1, 62, 62).
				y = texture.height - ( height + padding * 2 ) - y;

				// Cells are added left to right, top row first; all are centre-pivoted and draw
				// from the one cached texture.
				sprites.Add( Sprite.Create( texture, new Rect( x + padding, y + padding, width, height ), new Vector2( 0.5f, 0.5f ), 1.0f ) );
			}
		
			return sprites.ToArray();
		}

		/// <summary>
		/// Bundle-sourced twin of Load2DSprites with the same grid slicing; the worked numbers
		/// there apply unchanged.
		/// </summary>
		public static Sprite[] Load2DSpritesAB( string assetName, string fileName, int width, int height, int padding = 0 )
		{
			//キャッシュパス生成
			string path = assetName + "/" + fileName;
			
			//for DEBUG
			if( notFoundPathList.Contains(path ) )
			{
				return null;
			}

			Texture2D texture = null;
			if ( CheckCacheData( path, CACHE_TYPE.TEXTURE ) )
			{
				EV_Debug.Log("Chache Hit path=" + path );
				texture = GetTextureCache( path );
			}
			else
			{
				string assetBundleName = DataManager.Instance.GetMDownloadContentNameByKey(assetName);

				AssetBundle aBundle  = AssetBundle.LoadFromFile(GetAssetBundlePath(assetBundleName));
				if ( aBundle == null )
				{
					notFoundPathList.Add(path);
					return null;
				}


				if ( aBundle.Contains ( fileName + ".png" ) )
				{
					texture = aBundle.LoadAsset<Texture2D>( fileName );
					if ( texture == null )
					{
						notFoundPathList.Add(path);
						aBundle.Unload(false);
						aBundle = null;
						return null;
					}
					
					aBundle.Unload(false);
					aBundle = null;
					
					SetCache( path, texture, CACHE_TYPE.TEXTURE ); 
				}
				else
				{
					TextAsset textAsset = aBundle.LoadAsset<TextAsset>( fileName );
					if ( textAsset == null )
					{
						notFoundPathList.Add(path);
						aBundle.Unload(false);
						aBundle = null;
						return null;
					}
					
					FilterMode filterMode = FilterMode.Point;
					if ( fileName == "detail" )
					{
						filterMode = FilterMode.Bilinear;
					}
					
					//テクスチャの作成
					
					texture = CreateTexture( textAsset, filterMode );
					SetCache( path, texture, CACHE_TYPE.TEXTURE );	

					aBundle.Unload(false);
					aBundle = null;
				}
			}
			
			texture.name = fileName;
			
			//テクスチャをスプライトにする
			
			//リストに変更
			List<Sprite> sprites = new List<Sprite>();
			
			//幅制御
			int w = (int)Math.Floor( (double)( texture.width / ( width + padding * 2 ) ) );
			int h = (int)Math.Floor( (double)( texture.height / ( height + padding * 2 ) ) );
			
			int max = w * h;
			
			width -= 2;
			height -= 2;
			padding++;
			
			for ( int i = 0; i < max; i++ )
			{
				int x = ( width + padding * 2 ) * ( i % w );
				int y = ( height + padding * 2 ) * ( i == 0 ? 0 : (int)Math.Floor( (double)( i / w ) ) );
				
				y = texture.height - ( height + padding * 2 ) - y;
				
				sprites.Add( Sprite.Create( texture, new Rect( x + padding, y + padding, width, height ), new Vector2( 0.5f, 0.5f ), 1.0f ) );
			}
			
			return sprites.ToArray();
		}

		/// <summary>
		/// 左上指定の2Dスプライトの読み込み
		/// </summary>
		/// <param name="dirName">Dir name.</param>
		/// <param name="fileName">File name.</param>
		public static Sprite Load2DSpriteTopLeft( string dirName, string fileName, int width, int height )
		{
			//キャッシュパス生成
			string path = GetPath( dirName ) + fileName;
			
			//for DEBUG
			if( notFoundPathList.Contains(path ) )
			{
				return null;
			}

			Texture2D texture = null;
			if ( CheckCacheData( path, CACHE_TYPE.TEXTURE ) )
			{
				EV_Debug.Log("Chache Hit path=" + path );
				texture = GetTextureCache( path );
			}
			else
			{
				if ( fileName.Contains ( ".png" ) )
				{
					texture = Resources.Load( path.Replace( ".png", string.Empty ) ) as Texture2D;
					if ( texture == null )
					{
						notFoundPathList.Add(path);
						return null;
					}
					SetCache( path, texture, CACHE_TYPE.TEXTURE ); 
				}
				else
				{
					TextAsset textAsset = Resources.Load( path ) as TextAsset;
					if ( textAsset == null )
					{
						notFoundPathList.Add(path);
						return null;
					}
					
					FilterMode filterMode = FilterMode.Point;
					if ( fileName == "detail" )
					{
						filterMode = FilterMode.Bilinear;
					}
					
					//テクスチャの作成					
					texture = CreateTexture( textAsset, filterMode );
					SetCache( path, texture, CACHE_TYPE.TEXTURE );		
				}
			}
			
			// Unlike Load2DSprite, the sprite covers only a width x height rect starting at
			// texture pixel (0,0), which Unity counts from the bottom-left; the pivot (0,1) puts
			// the sprite's origin at that rect's top-left corner.
			texture.name = fileName;
			
			//テクスチャをスプライトにする			
			Sprite sprite = Sprite.Create( texture, new Rect( 0.0f, 0.0f, width, height ), new Vector2( 0.0f, 1.0f ), 1.0f );

			return sprite;
		}

		/// <summary>
		/// Bundle variant of Load2DSpriteTopLeft, loading the texture as LoadTextureAB does.
		/// </summary>
		public static Sprite Load2DSpriteTopLeftAB( string assetName, string fileName, int width, int height )
		{
			//キャッシュパス生成
			string path = assetName + "/" +  fileName;
			
			//for DEBUG
			if( notFoundPathList.Contains(path ) )
			{
				return null;
			}

			Texture2D texture = null;
			if ( CheckCacheData( path, CACHE_TYPE.TEXTURE ) )
			{
				EV_Debug.Log("Chache Hit path=" + path );
				texture = GetTextureCache( path );
			}
			else
			{
				string assetBundleName = DataManager.Instance.GetMDownloadContentNameByKey(assetName);

				AssetBundle aBundle = AssetBundle.LoadFromFile(GetAssetBundlePath(assetBundleName));
				if ( aBundle == null )
				{
					notFoundPathList.Add(path);
					return null;
				}


				if ( aBundle.Contains ( fileName + ".png" ) )
				{
					texture = aBundle.LoadAsset<Texture2D>( fileName );
					if ( texture == null )
					{
						notFoundPathList.Add(path);
						aBundle.Unload(false);
						aBundle = null;
						return null;
					}
					
					aBundle.Unload(false);
					aBundle = null;
					
					SetCache( path, texture, CACHE_TYPE.TEXTURE );
				}
				else
				{
					TextAsset textAsset = aBundle.LoadAsset<TextAsset>( fileName );
					if ( textAsset == null )
					{
						notFoundPathList.Add(path);
						aBundle.Unload(false);
						aBundle = null;
						return null;
					}
					
					FilterMode filterMode = FilterMode.Point;
					if ( fileName == "detail" )
					{
						filterMode = FilterMode.Bilinear;
					}
					
					//テクスチャの作成					
					texture = CreateTexture( textAsset, filterMode );
					SetCache( path, texture, CACHE_TYPE.TEXTURE );		
					
					aBundle.Unload(false);
					aBundle = null;
				}
			}
			
			texture.name = fileName;
			
			//テクスチャをスプライトにする			
			Sprite sprite = Sprite.Create( texture, new Rect( 0.0f, 0.0f, width, height ), new Vector2( 0.0f, 1.0f ), 1.0f );

			return sprite;
		}

		/// <summary>
		/// No caching and no not-found recording: each call goes straight to Resources.Load with
		/// GetPath(dirName) + fileName.
		/// </summary>
		public static TextAsset LoadTextAsset( string dirName, string fileName )
		{
			//キャッシュパス生成
			string path = GetPath( dirName );
			
			//for DEBUG
			if( notFoundPathList.Contains(path ) )
			{
				// The not-found check uses the directory path alone, without fileName.
				return null;
			}

			TextAsset asset = Resources.Load( path + fileName ) as TextAsset;
			
			return asset;	
		}

		/// <summary>
		/// Bundle text load without caching. Here the not-found key is the mapped bundle name, so a
		/// missing bundle file makes every later text load from that bundle return null.
		/// </summary>
		public static TextAsset LoadTextAssetAB( string assetName, string fileName )
		{
			//キャッシュパス生成
			string path = DataManager.Instance.GetMDownloadContentNameByKey(assetName);

			
			//for DEBUG
			if( notFoundPathList.Contains(path ) )
			{
				return null;
			}

			AssetBundle aBundle = AssetBundle.LoadFromFile(GetAssetBundlePath(path));
			if ( aBundle == null )
			{
				notFoundPathList.Add(path);
				return null;
			}

			// A missing asset comes back as null without being recorded, so it is retried on the
			// next call.
			TextAsset asset = aBundle.LoadAsset<TextAsset>( fileName );

			aBundle.Unload(false);
			aBundle = null;

			return asset;	
		}


		/// <summary>
		/// テクスチャ作成
		/// </summary>
		/// <returns>テクスチャ</returns>
		/// <param name="textAsset">Text asset.</param>
		/// <param name="filterMode">Filter mode.</param>
		private static Texture2D CreateTexture( TextAsset textAsset, FilterMode filterMode )
		{
			Texture2D texture = null;
			// The GPU name picks the starting format. LoadImage then decodes the bytes and resizes
			// the texture to the image's own size, so 512x512 only sizes the initial texture.
			if ( SystemInfo.graphicsDeviceName.Contains( "Adreno" ) )
			{
				texture = new Texture2D( 512, 512, TextureFormat.ATC_RGBA8, false );
			}
			else
			{
				texture = new Texture2D( 512, 512, TextureFormat.ETC2_RGBA8, false );
			}
			texture.LoadImage( textAsset.bytes );
			// Clamp stops sampling at the edges from wrapping round to the opposite side; no
			// mipmaps were requested in the constructor.
			texture.wrapMode = TextureWrapMode.Clamp;
			texture.filterMode = filterMode;
			texture.anisoLevel = 1;
			texture.mipMapBias = 0;

			return texture;
		}

		/// <summary>
		/// マテリアルの読み込み
		/// </summary>
		/// <returns>マテリアル</returns>
		/// <param name="dirName">Dir name.</param>
		/// <param name="fileName">File name.</param>
		/// <param name="tex">Tex.</param>
		/// <param name="shader">Shader.</param>
		public static Material LoadMaterial( string dirName, string fileName, Texture tex, Shader shader )
		{
			//キャッシュパス生成
			string path = GetPath( dirName ) + fileName + "/" + shader.name ;
			
			//for DEBUG
			if( notFoundPathList.Contains(path ) )
			{
				return null;
			}

			// The key includes the shader name but not tex, so a later call with the same dirName,
			// fileName and shader returns the cached material with the first call's texture,
			// whatever tex it passes.
			Material material = null;
			if ( CheckCacheData( path, CACHE_TYPE.MATERIAL ) )
			{
				EV_Debug.Log("Chache Mat Hit path=" + path );
				material = GetMaterialCache( path );
			}
			else
			{
				material = new Material( shader );	
				
				if ( material == null )
				{
					notFoundPathList.Add(path);
				}

				// RefreshCache destroys only textures, so a cached material is dropped from the
				// dictionary there but not destroyed.
				material.mainTexture = tex;
				SetCache( path, material, CACHE_TYPE.MATERIAL );
			}
			return material;
		}

		/// <summary>
		/// Returns the loaded GameObject asset itself, not an instance; a cache hit hands back that
		/// same object.
		/// </summary>
		public static GameObject LoadGameObjectAB( string assetName, string fileName  )
		{
			//キャッシュパス生成
			string path = assetName + "/" + fileName;
			
			//for DEBUG
			if( notFoundPathList.Contains(path ) )
			{
				return null;
			}

			GameObject model;
			if ( CheckCacheData( path, CACHE_TYPE.GAMEOBJECT ) )
			{
				EV_Debug.Log("Chache Hit path=" + path );
				model = GetGameObjectCache( path );
			}
			else
			{
				string assetBundleName = DataManager.Instance.GetMDownloadContentNameByKey(assetName);

				AssetBundle aBundle = AssetBundle.LoadFromFile(GetAssetBundlePath(assetBundleName));
				if ( aBundle == null )
				{
					notFoundPathList.Add(path);
					return null;
				}

				model = aBundle.LoadAsset<GameObject>( fileName );
				// Unloaded as in the other loaders, so a later load of the same bundle file works.
				aBundle.Unload(false);

				// The model is checked only after the bundle is unloaded; Unload(false) leaves a
				// loaded model intact.
				if ( model == null )
				{
					notFoundPathList.Add(path);
					EV_Debug.Log("null");
					return null;
				}

				SetCache( path, model, CACHE_TYPE.GAMEOBJECT );
			}

			return model;
		}
		
		/// <summary>
		/// キャッシュを登録
		/// </summary>
		/// <param name="path">path</param>
		/// <param name="obj">イムポートするオブジェクト</param>
		/// <param name="type">キャッシュのタイプ</param>
		private static void SetCache( string path, object obj, CACHE_TYPE type )
		{
			// Checks run in order: the global switch, then "bg", then "nocache". A match anywhere
			// in the path counts, including the directory part, so a directory such as "bgm/" is
			// skipped too.
			if ( isCache == false )
			{
				EV_Debug.Log("キャッシュは無効化設定になっている");
				return;
			}
			
			//キャッシュしたくないパスがあれば指定する
			if ( path.Contains( "bg" ) )
			{
				EV_Debug.Log( path + "(" + type.ToString() + ")　背景はキャッシュしない" );
				return;
			}
			
			if ( path.Contains( "nocache" ) )
			{
				EV_Debug.Log( path + "(" + type.ToString() + ")　ファイル名にnocacheを含んでいる場合はキャッシュしない" );
				return;
			}
			
			//データを作成
			CACHE_DATA cacheData = new CACHE_DATA();
			// The index comes from a full scan, so each insert is linear in the cache size; with
			// entries at 1, 2 and 5 the new one gets 6.
			cacheData.index = GetCacheLastIndex() + 1;
			cacheData.obj = obj;
			cacheData.type = type;
			
			//キャッシュパスを生成
			path = GetCachePath( path, type );
			
			//キャッシュする（破棄されたものの跡は置き換える）
			cacheDataDic[path] = cacheData;

			//使用メモリ量を調査
			float usingMemory = ((float)UnityEngine.Profiling.Profiler.GetTotalAllocatedMemory() / 1024f / 1024f);
			// Bytes are turned into megabytes by dividing twice by 1024 before logging.
			EV_Debug.Log(usingMemory + "MB ");
		}

		/// <summary>
		/// Every read and write of cacheDataDic goes through here, so raw paths never appear as
		/// keys; "img/a" as TEXTURE becomes "img/a_tex".
		/// </summary>
		private static string GetCachePath( string path, CACHE_TYPE type)
		{
			switch( type)
			{
			case CACHE_TYPE.GAMEOBJECT:
				path = path + "_obj";
				break;
			case CACHE_TYPE.MATERIAL:
				path = path + "_mat";
				break;
			case CACHE_TYPE.TEXTURE:
				path = path + "_tex";
				break;
			}
			
			return path;
		}

		/// <summary>
		/// Returns the largest index, or 0 for an empty cache, so the first entry after a Clear
		/// gets 1 again.
		/// </summary>
		public static int GetCacheLastIndex()
		{
			int index = 0;
			foreach( CACHE_DATA cacheData in cacheDataDic.Values )
			{
				if ( cacheData.index > index )
				{
					index = cacheData.index;
				}
			}
			
			return index;
		}
		
		/// <summary>
		/// The indexer throws KeyNotFoundException for an absent key; each caller reaches it only
		/// after CheckCacheData returned true.
		/// </summary>
		private static Texture2D GetTextureCache( string path )
		{
			path = GetCachePath( path, CACHE_TYPE.TEXTURE );
			return cacheDataDic[path].obj as Texture2D;
		}
		
		private static Material GetMaterialCache( string path )
		{
			path = GetCachePath( path, CACHE_TYPE.MATERIAL );
			return cacheDataDic[path].obj as Material;
		}
		
		private static GameObject GetGameObjectCache( string path  )
		{
			path = GetCachePath( path, CACHE_TYPE.GAMEOBJECT );
			return cacheDataDic[path].obj as GameObject;
		}
		
		/// <summary>
		/// The as-cast plus Unity's overloaded == treat a destroyed object as null, so an entry
		/// destroyed elsewhere reports a miss; the caller then reloads, and SetCache overwrites the
		/// stale entry.
		/// </summary>
		private static bool CheckCacheData( string path, CACHE_TYPE type )
		{
			path = GetCachePath( path, type );
			if ( cacheDataDic.ContainsKey( path ) == false || cacheDataDic[path].obj as UnityEngine.Object == null )
			{
				return false;
			}
			
			// The key already carries the type suffix, so this fails only for an entry stored
			// under a key of another type; SetCache always derives the key from the type it
			// stores.
			if ( type != cacheDataDic[path].type )
			{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// キャッシュをリフレッシュする。
		/// </summary>
		public static void RefreshCache( bool isDestory )
		{
			// With refreshing disabled, nothing is destroyed or cleared, whatever isDestory says.
			if ( isRefresh == false )
			{
				//キャッシュをリフレッシュしない状態＝鯖から取得してきたデータを使いまわす設定の時は通らない
				Debug.Log("キャッシュのリフレッシュはしない");
				return;
			}

			// Called with false, the method changes nothing, not even the dictionary.
			if ( isDestory == false )
			{
				//切り替えのタイミングではDestoryしない
				return;
			}
			//isDestoryがtrueにった。
			foreach( string path in cacheDataDic.Keys )
			{
				// The loop changes only each value's field, not the dictionary, so enumerating
				// Keys stays valid; Clear runs after the loop.
				CACHE_DATA cacheData = cacheDataDic[path];
				
				if ( cacheData.obj != null )
				{
					// Only textures are destroyed, and with allowDestroyingAssets true, so
					// textures loaded from Resources or bundles go as well; materials and
					// GameObjects are only dereferenced.
					if ( isDestory && cacheData.type == CACHE_TYPE.TEXTURE )
					{
						//テクスチャをDestoryする。
						UnityEngine.Object.DestroyImmediate( cacheData.obj as Texture2D, true );
					}
					
					//参照を切る
					cacheData.obj = null;
				}
			}
			
			// Clearing also restarts indexes at 1, since GetCacheLastIndex then returns 0;
			// notFoundPathList keeps its entries.
			cacheDataDic.Clear();
		}
		
		/// <summary>
		/// キャッシュデータの数
		/// </summary>
		/// <returns>The count.</returns>
		public static int GetCount()
		{
			// Includes entries whose objects were destroyed elsewhere, since such entries stay
			// until overwritten or cleared.
			return cacheDataDic.Count;
		}
	}
}
