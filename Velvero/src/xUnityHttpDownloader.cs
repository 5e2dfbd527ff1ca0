/*
 * Downloads one remote file with Unity's WWW and writes it to a local path, with up to
 * Config.Retry attempts. Start launches the WWWRequest coroutine. Progress is turned into bytes
 * using Config.FileSize and added to xUnityDownloadManager's shared total, and an attempt's bytes
 * are withdrawn again before the next attempt. The component destroys itself when it finishes.
 * OnDisable then either counts a success, or deletes the local file and withdraws the counted
 * bytes, and raises OnComplete. Update can also destroy it at random while the manager's
 * FailureRate is above zero.
 */
using System;
using System.Collections;
using UnityEngine;
using System.IO;

namespace Velvero {
	// Description : HttpDownloader
	[System.Serializable]
	public class xUnityHttpDownloader : MonoBehaviour {

		// DelegateComplete                            
		public delegate void DelegateComplete(xUnityHttpDownloader Downloader, object Param);

		// DelegateProgress                            
		public delegate void DelegateProgress(xUnityHttpDownloader Downloader, object Param);

		/// <summary>
		/// 설정 적용
		/// </summary>
		[System.Serializable]
		public class xConfig {

			[Tooltip("원격지 파일명")]
			public string RemoteFileName;

			[Tooltip("로컬 파일명")]
			public string LocalFileName;

			[Tooltip("송/수신 타임아웃(msec) \n 0이면 제한시간이 없다.")]
			public int Timeout;

			[Tooltip("수신 실패시 재시도 횟수")]
			public int Retry;

			[Tooltip("휴식시간(msec)")]
			public int SleepTime;

			[Tooltip("다운받을 파일 크기(bytes)")]
			public int FileSize;

			[HideInInspector]
			public DelegateComplete OnComplete;
			[HideInInspector]
			public object OnCompleteParam;

			[HideInInspector]
			public DelegateProgress OnProgress;
			[HideInInspector]
			public object OnProgressParam;

			//-------------------------------//
			// 생성자
			//-------------------------------//
			public xConfig() {
				this.OnProgress = null;
				this.OnComplete = null;
				this.OnCompleteParam = null;
				this.OnProgressParam = null;
				this.RemoteFileName = "http://www.server.com:80/RemotePath/FileName.mp4";
				this.LocalFileName = "c:/LocalPath/FileName.mp4";
				// WWWRequest reads Timeout as milliseconds, and 0 turns the limit off.
				this.Timeout = 30000; // 30sec
				this.Retry = 3; // 3times
				this.SleepTime = 0; // no sleep
			}

			//-------------------------------//
			// 생성자
			//-------------------------------//
			public xConfig(xConfig Config) {
				xObject.Mapping(Config, this);
			}
		}

		[Tooltip("환경설정")]
		public xConfig Config;

		[xReadOnly]
		public int FileSize;

		[xReadOnly]
		public int DownloadSize;

		[xReadOnly]
		public bool IsDownloading;

		[xReadOnly]
		public bool IsSuccess;

		[xReadOnly]
		public int Retry;

		[xReadOnly]
		public float Progress;

		//-------------------------------//
		// 다운로드를 중단한다.
		//-------------------------------//
		public void Cancel() {
			this.IsSuccess = false;
			this.IsDownloading = false;
			this.Progress = 0.0f;
			// Destroying the component runs OnDisable, which deletes the local file, withdraws the
			// counted bytes and raises OnComplete, since IsSuccess is now false.
			UnityEngine.Object.Destroy(this);
		}

		//-------------------------------//
		// 초기화
		//-------------------------------//
		void Reset() {
			this.Config = new xConfig();
			this.IsDownloading = false;
			this.IsSuccess = false;
			FileSize = 0;
			DownloadSize = 0;
			Retry = 0;
			Progress = 0.0f;
		}

		//-------------------------------//
		// Start()
		//-------------------------------//
		void Start() {
			this.Retry = 0;
			this.IsSuccess = false;
			this.IsDownloading = true;
			this.FileSize = 0;
			this.DownloadSize = 0;
			this.Progress = 0.0f;
			StartCoroutine(WWWRequest());
		}

		IEnumerator WWWRequest() {
			string ErrorMessage = "";
			this.Retry = 0;
			// Config.Retry is the total number of attempts, not extra ones: Retry 3 means three
			// tries, and Retry 0 skips downloading and goes straight to the error log.
			while (this.Retry < this.Config.Retry) {
				this.FileSize = Config.FileSize;
				// Bytes counted by a failed attempt are taken back out of the shared total.
				xUnityDownloadManager.AddDownloadBytes(-this.DownloadSize);
				this.DownloadSize = 0;
				this.Progress = 0.0f;
				bool isTimeout = false;

				// xTime.Now() is in seconds and Timeout in msec, so the elapsed time is scaled to msec.
				double startTime = xTime.Now();
				using (UnityEngine.WWW www = new UnityEngine.WWW(this.Config.RemoteFileName)) {
					while (null != www && !www.isDone && string.IsNullOrEmpty(www.error)) {

						double now = xTime.Now();
						// Example: with Timeout 30000 and 30.2 s elapsed, 30200 >= 30000, so the
						// attempt stops; a timeout also leaves the retry loop, so it is not tried
						// again.
						if(0 < this.Config.Timeout && this.Config.Timeout <= (now - startTime) * 1000) {
							isTimeout = true;
							break;
						}

						this.Progress = www.progress;

						// Bytes are estimated from the expected size. Example: FileSize 1000,
						// progress 0.42 and 300 already counted adds 120. With FileSize 0, no
						// bytes are counted and OnProgress is not called during the transfer.
						int bytes = (int)(Config.FileSize * this.Progress);
						int sendBytes = bytes - this.DownloadSize;

						if (sendBytes > 0) {
							xUnityDownloadManager.AddDownloadBytes(sendBytes);
							this.DownloadSize = bytes;
							if (null != this.Config.OnProgress) {
								this.Config.OnProgress(this, this.Config.OnProgressParam);
							}
						}

						// for smoth downloading
						yield return new WaitForSeconds(this.Config.SleepTime * 0.001f);
					}

					if(isTimeout) {
						ErrorMessage = "timeout";
						break;
					}

					// copy data
					ErrorMessage = www.error;
					if (string.IsNullOrEmpty(ErrorMessage)) {

						// for smoth downloading
						yield return new WaitForSeconds(this.Config.SleepTime * 0.001f);

						try {
							// The actual received size replaces the estimate, and the difference
							// from what was already counted is added to the shared total once the
							// file is written.
							this.FileSize = www.bytesDownloaded;
							// A response with no bytes counts as a failed attempt and leads to
							// another try.
							if (this.FileSize > 0) {

								// mkdir
								DirectoryInfo Info = new DirectoryInfo(Path.GetDirectoryName(Config.LocalFileName));
								if (!Info.Exists) {
									Info.Create();
								}

								// write local data
								File.WriteAllBytes(this.Config.LocalFileName, www.bytes);

								xUnityDownloadManager.AddDownloadBytes(this.FileSize - this.DownloadSize);
								this.DownloadSize = this.FileSize;
								this.Progress = 1;

								if (null != this.Config.OnProgress) {
									this.Config.OnProgress(this, this.Config.OnProgressParam);
								}

								this.IsSuccess = true;
							}
							else {
								this.IsSuccess = false;
							}
						}
						catch (Exception e) {
							ErrorMessage = e.ToString();
							// An exception while creating the directory or writing the file ends
							// the attempts; the message is logged below.
							break;
						}

						if (this.IsSuccess) {
							// After a successful download the component destroys itself, and
							// OnDisable then increments the manager's DownloadCount.
							UnityEngine.Object.Destroy(this);
							yield break;
						}
					}
				}

				// Errors reported by WWW and empty responses reach this point and use up one
				// attempt.
				this.Retry++;
			}

			xDebug.Log(xDebug.eLogLevel.Release, xUnityTag.FontColor("Exception", xHTMLColor.Red) + " = " + ErrorMessage);

			this.IsDownloading = false;
			UnityEngine.Object.Destroy(this);
		}

		void Update() {

			if (null != xUnityDownloadManager.I) {

				if (xUnityDownloadManager.I.FailureRate > 0) {
					// The check runs every frame, so the chance of failure builds up over time.
					// Example: FailureRate 0.01 over 100 frames fails about 63% of downloads.
					if (new System.Random().NextDouble() <= xUnityDownloadManager.I.FailureRate) {
						this.IsSuccess = false;
						UnityEngine.Object.Destroy(this);
					}
				}
			}
		}

		//-------------------------------//
		// 비활성화될때 호출된다.
		//-------------------------------//
		void OnDisable() {
			this.IsDownloading = false;

			if (this.IsSuccess) {
				if (null != xUnityDownloadManager.I) {
					xUnityDownloadManager.I.DownloadCount++;
				}
			} else {
				// On failure, any file at LocalFileName is removed, including one that was there
				// before this download.
				if (System.IO.File.Exists(Config.LocalFileName)) {
					System.IO.File.Delete(Config.LocalFileName);
				}

				if (this.DownloadSize > 0) {
					xUnityDownloadManager.AddDownloadBytes(-this.DownloadSize);
				}
			}

			// OnComplete is raised on success, failure, cancel and simulated failure alike, so
			// callbacks must check IsSuccess.
			if (null != this.Config.OnComplete) {
				this.Config.OnComplete(this, this.Config.OnCompleteParam);
			}

		}
	}
}
