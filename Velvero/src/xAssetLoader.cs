using System;
using System.Text;
using System.Collections;
using UnityEngine;
namespace Velvero
{
	/// <summary>
	/// IEnumerable 을 이용한 네트워크 이미지 로드
	/// 
	/// 1. 공유 메모리를 사용한다.
	/// 2. 파일 캐쉬를 사용한다. (xFileCacheManager)
	/// 3. 실시간 네트워크로 얻어온다.
	/// 4. 다운로드만 수행하고 Asset을 로드하지 않는다.
	/// 5. UseExternal 또는 Resources 폴더 내 Asset을 읽어온다.
	/// </summary>
	public class xAssetLoader : xMonoBehaviour
	{
        // 네트워크 이미지 로드시 URL이 비어있으면 Repository + '/' + FilePath 로 이미지 경로를 생성해서 사용한다.
        [Tooltip("저장소명\n 비워두면 xFileCacheManager.Repository를 사용한다\n 마지막에 '/'를 넣지 않는다. ( 예) http://www.sample.com )")]
        public string Repository = "";

        // 네트워크 이미지 로드시 URL이 비어있으면 Repository + '/' + FilePath 로 이미지 경로를 생성해서 사용한다.
        [Tooltip("파일 경로명\n 시작에 '/'를 넣지 않는다.")]
        public string FilePath = "";

		// 만일 경로가 www.sample.com/test/sample.png 이면 URL은 http://www.sample.com/test/sample.png 이다.
		// 완성된 이미지 경로
		[Tooltip("URL\n설정하면 Repository와FilePath는 사용되지 않는다.")]
		public string URL = "";

		// 읽을 Asset 경로 http://www.sample.com/test/sample.png
		[xReadOnly] public string LoadURL = "";
		
		// 로드 진행률
		[xReadOnly] public float Progress;

		// 로드된 Asset = xAssetManager.I[URL]
		[xReadOnly] public UnityEngine.Object Asset;
		
		// Object 캐싱정보 = xAssetManager.I.Get(URL)
		[xReadOnly] public xAssetManager.Info MemCacheInfo;
		
		// 로드 중인지 체크
		[xReadOnly] public bool IsLoading = true;

		// 자동으로 로드
		public bool AutoLoad = true;

        // 파일캐쉬 사용 = xFileCacheManager.I.GetCacheName(URL)
        public bool UseFileCache = true;

		// 기본 Asset 리소스가 아닌 외부에서 Asset을 읽어온다.
		public bool UseExternal;

		// AssetBundle 사용여부
		public bool UseAssetBundle;

		// 어셋번들을 사용할때 어셋명
		[Tooltip("어셋번들을 사용할때 어셋명")]
		public string AssetName = "";

		// 로드시도 횟수
		public int RetryCount = 3;

		// 로드 실패시 다음 로드시도 주기
		public float RetryCycle = 1.0f;

		protected override void Awake()
		{
			IsLoading = true;
			Progress = 0f;
			base.Awake();
		}

		protected virtual void Start()
		{
			if(xAssetManager.I == null)
			{
				Error("xAssetManager.I => null");
				return;
			}

			IsLoading = AutoLoad;
			if(AutoLoad)
			{
				// Started on the manager, so the coroutine's lifetime follows xAssetManager.I
				// rather than this component.
				xAssetManager.I.StartCoroutine(Load(false));
			}
		}
		
		/// <summary>
		/// 자원을 다운로드만 받는다
		/// </summary>
		public IEnumerator Download()
		{
			yield return xAssetManager.I.StartCoroutine(Load(true));
		}
		
		private void SetLoadURL()
		{
			if(UseFileCache)
			{
				string CachePath = xFileCacheManager.I.GetCacheName(URL);
				if(xFileCacheManager.I.IsExist(CachePath))
				{
					switch(Application.platform)
					{
					case RuntimePlatform.WindowsEditor:
					case RuntimePlatform.WindowsPlayer:
						// Windows paths start with a drive letter, not '/', so the third slash is
						// added here.
						LoadURL = "file:///" + CachePath;
						break;
					default:
						LoadURL = "file://" + CachePath;
						break;
					}
				}
				else
				{
					LoadURL = URL;
				}
			}
			else
			{
				LoadURL = URL;
			}
		}
		
		/// <summary>
		/// IEnumerable 은 코루틴으로 Asset을 네트워크로 로드 한다.
		/// </summary>
		public IEnumerator Load(bool IsDownloadOnly)
		{
			IsLoading = true;
			Progress = 0f;
			
			// This writes the field, so UseExternal stays off for this loader once the manager
			// disallows external loads.
			if(xAssetManager.I.NotExernal)
			{
				UseExternal = false;
			}
			
			if(UseExternal)
			{
				if(string.IsNullOrEmpty(URL))
				{
					if(string.IsNullOrEmpty(Repository))
					{
						Repository = xFileCacheManager.I.Repository;
					}
					
					StringBuilder Builder = new StringBuilder();
					if(Repository.EndsWith("/"))
					{
						Builder.Append(Repository);
					}
					else
					{
						Builder.Append(Repository);
						Builder.Append('/');
					}
					if(FilePath.StartsWith("/"))
					{
						Builder.Append(FilePath.Substring(1));
					}
					else
					{
						Builder.Append(FilePath);
					}
					URL = Builder.ToString();
				}
				SetLoadURL();
			}
			else
			{
				// Internal loads treat FilePath as a Resources path; a URL set in the inspector is
				// overwritten.
				URL = FilePath;
				LoadURL = URL;
			}
			
			// The memory cache is keyed by URL. The first loader of a URL adds the entry, still
			// without an asset, and loads it. Any later loader finds the entry and waits in
			// CheckLoad until the first one sets its Asset.
			MemCacheInfo = xAssetManager.I.Get(URL);
			if(MemCacheInfo == null)
			{
				MemCacheInfo = xAssetManager.I.Add(URL, Asset);
				if(IsDownloadOnly)
				{
					yield return xAssetManager.I.StartCoroutine(OnLoadExternal(true));
				}
				else
				{
					yield return xAssetManager.I.StartCoroutine(DoLoad());
				}
			}
			else
			{
				MemCacheInfo = xAssetManager.I.Add(URL, Asset);
				LoadURL = "mem://" + URL;
				if(IsDownloadOnly == false)
				{
					yield return xAssetManager.I.StartCoroutine(CheckLoad());
				}
			}
			// A download-only load ends here; DoLoad and CheckLoad end the others.
			if(IsDownloadOnly) IsLoading = false;
		}
		
		private IEnumerator DoLoad()
		{
			if(string.IsNullOrEmpty(LoadURL) == false)
			{
				if(UseExternal)
				{
					yield return xAssetManager.I.StartCoroutine(OnLoadExternal(false));
				}
				else
				{
					Asset = Resources.Load(LoadURL);
				}
				
				if(Asset == null)
				{
					xDebug.LogError("Asset 읽기 실패 LoadURL=" + LoadURL);
				}
				// Set even when loading failed; a null here keeps other loaders of this URL
				// waiting in CheckLoad until their timeout.
				MemCacheInfo.Asset = Asset;
			}
			
			OnLoad();
			IsLoading = false;
		}
		
		private IEnumerator OnLoadExternal(bool IsDownloadOnly)
		{
			// At most RetryCount attempts, RetryCycle seconds apart. With RetryCount 0 or less
			// nothing is fetched and Asset stays null.
			for(int i=0; i<RetryCount; ++i)
			{
				Log(string.Format("Asset Download : {0} : {1}", LoadURL, i + 1));
				using(WWW www = new WWW(LoadURL.Replace(" ", "%20")))
				{
					while(www.isDone == false)
					{
						Progress = www.progress;
						yield return null;
					}
					Progress = www.progress;
					
					if(www.error == null)
					{
						if(UseFileCache && LoadURL.StartsWith("file://", StringComparison.OrdinalIgnoreCase) == false)
						{
							try
							{
								xFileCacheManager.I.SaveCacheFile(LoadURL, www.bytes);
								if(LoadURL.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
								{
									Texture2D PngTexture = www.texture;
									if(PngTexture == null)
									{
										Log(string.Format("텍스춰파일 저장 실패 : {0}", LoadURL));
									}
									else
									{
										xFileCacheManager.I.SaveCacheFile(LoadURL, PngTexture.EncodeToPNG());
										UnityEngine.Object.Destroy(PngTexture);
									}
								}
								else if(LoadURL.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase))
								{
									Texture2D JpgTexture = www.texture;
									if(JpgTexture == null)
									{
										Log(string.Format("텍스춰파일 저장 실패 : {0}", LoadURL));
									}
									else
									{
										xFileCacheManager.I.SaveCacheFile(LoadURL, JpgTexture.EncodeToJPG());
										UnityEngine.Object.Destroy(JpgTexture);
									}
								}
                                else
                                {
									xFileCacheManager.I.SaveCacheFile(LoadURL, www.bytes);
								}
							}
							catch(Exception Catch)
							{
								Error(Catch);
							}
							
							// 실제 다운된 파일명으로 다시 호출
							SetLoadURL();
							// When the cache file could not be written, the downloaded data is used rather than downloading again.
							if(LoadURL.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
							{
								yield return xAssetManager.I.StartCoroutine(OnLoadExternal(IsDownloadOnly));
							}
							else if(IsDownloadOnly == false)
							{
								OnLoadAsset(www);
							}
						}
						else if(IsDownloadOnly == false)
						{
							OnLoadAsset(www);
							break;
						}
						break;
					}
					
					Error(www.error);
				}
				yield return new WaitForSeconds(RetryCycle);
			}
		}
		
		/// <summary>
		/// Only AssetBundle loads set Asset here. Unload(false) frees the bundle but keeps the
		/// objects already loaded from it.
		/// </summary>
		protected virtual void OnLoadAsset(WWW www)
		{
			if(www == null)
			{
				return;
			}
			
			if(UseAssetBundle)
			{
				AssetBundle Bundle = www.assetBundle;
				if(Bundle != null)
				{
					if(string.IsNullOrEmpty(AssetName))
					{
						Asset = Bundle.mainAsset;
					}
					else
					{
						Asset = Bundle.LoadAsset(AssetName);
					}
					Bundle.Unload(false);
				}
			}
		}
		
		/// <summary>
		/// Asset이 중복으로 로드되도록 호출되었을때 Asset이 정상적으로 로드될때 까지 대기한다.
		/// </summary>
		private IEnumerator CheckLoad()
		{
			// 타임아웃 체크
			float TimeOut = 30;
			if(xNetworkManager.I != null)
			{
				TimeOut = xNetworkManager.I.RequestTimeout;
			}
			
			double StartTime = xTime.Now();
			while(MemCacheInfo.Asset == null)
			{
				if((xTime.Now() - StartTime) >= TimeOut)
				{
					break;
				}
				yield return new WaitForEndOfFrame();
			}
			// After a timeout Asset may still be null; OnLoad runs either way.
			Asset = MemCacheInfo.Asset;
			
			OnLoad();
			Progress = 1.0f;
			IsLoading = false;
		}
		
		private void Update()
		{
		}
		
		protected virtual void OnLoad(){}
		
		private void OnDestroy()
		{
			// Only assets from Resources.Load are unloaded; external assets are left as they are.
			if(Asset != null && !UseExternal)
			{
				Resources.UnloadAsset(Asset);
			}
			
			if(!string.IsNullOrEmpty(URL) && (xAssetManager.I != null))
			{
				xAssetManager.I.Remove(URL);
			}
		}
	}   
}
