/*
 * Queues HTTP downloads and runs them as xUnityHttpDownloader components added to this object.
 * Download either enqueues a pooled xConfig, bounded by QueueSize, or starts a downloader at once.
 * Update drops downloaders that have been destroyed and starts queued requests until
 * ConcurrentCount are running. The static DownloadBytes total is shared with the downloaders,
 * which add and withdraw bytes as they go. Awake creates the queue and the list, so it must run
 * before any Download call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Velvero;

namespace Velvero {

	// Description : download manager
	public class xUnityDownloadManager : xMonoBehaviour {

		[Tooltip("기준 다운로드 설정")]
		public xUnityHttpDownloader.xConfig Config;

		[Tooltip("대기열 최대 크기")]
		[Range(1, 100000)]
		public int QueueSize;

		[Tooltip("동시 다운로드 파일 수량")]
		[Range(1, 100)]
		public int ConcurrentCount;

		[Tooltip("다운로드 실패 확룔(0~1) (시뮬레이션용)")]
		[Range(0.0f, 1.0f)]
		public float FailureRate;

		// field, public

		public static xUnityDownloadManager I;

		// property, public

		public static long DownloadBytes {
			get;
			set;
		}

		public static void AddDownloadBytes(long bytes) {
			DownloadBytes += bytes;
		}

		public bool IsDownloading {
			get {
				// Destroyed downloaders stay in the list until the next Update removes them, so
				// this can stay true for one frame after the last one ends.
				return Downloaders.Count > 0 || GetWaitingCount() > 0 ? true : false;
			}
		}

		// field, public

		[xReadOnly]
		public int RequestCount;

		[xReadOnly]
		public int DownloadCount;

		[xReadOnly]
		public List<xUnityHttpDownloader> Downloaders;

		// field, private

		Queue<xUnityHttpDownloader.xConfig> Queue;

		// function, public

		public int GetWaitingCount() {
			return this.Queue.Count;
		}

		//-------------------------------//
		// 다운로드한다.
		//-------------------------------//
		public bool Download(bool UseQueue, string RemoteFileName, string LocalFileName) {

			// 설정 검사
			return this.Download(UseQueue, RemoteFileName, LocalFileName, Config.FileSize, Config.OnProgress, Config.OnProgressParam, Config.OnComplete, Config.OnCompleteParam);
		}

		//-------------------------------//
		// 다운로드한다.
		//-------------------------------//
		public bool Download(bool UseQueue, xUnityHttpDownloader.xConfig Config) {

			// 설정 검사
			return this.Download(UseQueue, Config.RemoteFileName, Config.LocalFileName, Config.FileSize, Config.OnProgress, Config.OnProgressParam, Config.OnComplete, Config.OnCompleteParam);
		}

		//-------------------------------//
		// 다운로드한다.
		//-------------------------------//
		public bool Download(bool UseQueue, string RemoteFileName, string LocalFileName, int FileSize, xUnityHttpDownloader.DelegateProgress OnProgress, object OnProgressParam, xUnityHttpDownloader.DelegateComplete OnComplete, object OnCompleteParam) {

			// 대기열이 가드한 상태?
			if (UseQueue && this.QueueSize <= this.Queue.Count) {
				// Only queued requests are bounded; a direct download ignores QueueSize. Example:
				// with QueueSize 1000 and 1000 requests waiting, the next queued request is
				// refused.
				return false;
			}

			// 설정 가져오기
			xUnityHttpDownloader.xConfig Config = xObjectPool<xUnityHttpDownloader.xConfig>.GetObject();
			// Timeout, retry count and sleep time always come from the inspector Config; the file
			// names, size and callbacks come from the caller.
			Config.Timeout = this.Config.Timeout;
			Config.Retry = this.Config.Retry;
			Config.SleepTime = this.Config.SleepTime;
			Config.OnComplete = OnComplete;
			Config.OnCompleteParam = OnCompleteParam;
			Config.OnProgress = OnProgress;
			Config.OnProgressParam = OnProgressParam;
			Config.RemoteFileName = RemoteFileName;
			Config.LocalFileName = LocalFileName;
			Config.FileSize = FileSize;

			if (UseQueue) {
				this.RequestCount++;
				this.Queue.Enqueue(Config);
			}
			else {
				// Adding the component is what starts the transfer, because its Start launches the
				// download coroutine.
				xUnityHttpDownloader Downloader = this.gameObject.AddComponent<xUnityHttpDownloader>();
				Downloader.Config = Config;
				this.Downloaders.Add(Downloader);
			}

			return true;
		}

		//-------------------------------//
		// 리셋
		//-------------------------------//
		protected virtual void Reset() {
			// Reset is Unity's editor callback that fills in inspector defaults.
			this.QueueSize = 1000;
			this.ConcurrentCount = 1;
			this.RequestCount = 0;
			this.DownloadCount = 0;
			this.FailureRate = 0;
			this.Config = new xUnityHttpDownloader.xConfig();
		}

		//-------------------------------//
		// 생성자
		//-------------------------------//
		protected override void Awake() {
			base.Awake();

			// Only the first manager to awake becomes I; downloaders report to I, not to the
			// manager that created them.
			if (null == xUnityDownloadManager.I) {
				xUnityDownloadManager.I = this;
			}

			this.Queue = new Queue<xUnityHttpDownloader.xConfig>();
			this.Downloaders = new List<xUnityHttpDownloader>();
			// The shared byte total is reset on every Awake, even when this instance does not
			// become I.
			xUnityDownloadManager.DownloadBytes = 0;
		}

		//-------------------------------//
		// MonoBehavior.Update()
		//-------------------------------//
		void Update() {
			// 사망한 다운로더 제거
			for (int i = 0; i < this.Downloaders.Count; i++) {
				// A destroyed component compares equal to null in Unity, so finished or cancelled
				// downloaders drop out here; --i rechecks the entry that shifted into slot i.
				if (null == this.Downloaders[i]) {
					this.Downloaders.RemoveAt(i); --i;
				}
			}

			// 다운로드
			int Cnt = Math.Min(this.ConcurrentCount - this.Downloaders.Count, this.Queue.Count);
			// Cnt is the free slots capped by the waiting count. Example: ConcurrentCount 3, 1
			// running and 5 queued starts 2; a negative value starts none.
			for (int i = 0; i < Cnt; i++) {
				xUnityHttpDownloader.xConfig Config = this.Queue.Dequeue();
				// Passing false starts the request now instead of putting it back in the queue.
				this.Download(false, Config);
			}
		}

		//-------------------------------//
		// 다운로드를 중단한다.
		//-------------------------------//
		public void CancelAll() {
			for (int i = 0; i < this.Downloaders.Count; i++) {
				if (null != this.Downloaders[i]) {
					this.Downloaders[i].Cancel();
				}
			}

			// Cancel destroys each downloader; clearing the queue as well means Update has nothing
			// left to start.
			this.Downloaders.Clear();
			this.Queue.Clear();
		}
	}
}
