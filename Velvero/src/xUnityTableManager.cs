/*
 * Loads xUnityTable prefabs for the checked TableNames entries, instantiates them as children of
 * this object, and answers lookups by table name. Load and LoadTables load the tables one after
 * another as coroutines and clear IsLoading after the last one. LoadType 0 loads from Resources;
 * any other value loads from an asset bundle file under DataRootDir and falls back to Resources.
 * The lookup methods forward to the named table, so Awake must have created the dictionary and the
 * table must already be loaded.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Velvero;
using System.IO;

namespace Velvero {

	// Description : asset table manager
	public class xUnityTableManager : xMonoBehaviour {

		public static xUnityTableManager I;

        /// <summary>
        /// LoadTable treats 0 as Resources and any other value as loading from an asset bundle.
        /// </summary>
        [xIndexEnum("Resources", "AssetBundle")]
        public int LoadType;

        public string TablePath = "Tables/";

        public List<xStringCheckKeyPair> TableNames = new List<xStringCheckKeyPair>();

        protected Dictionary<string, xUnityTable> Tables;
        public bool IsLoading;

        #region Function - Utility

        //-------------------------------//
        // 반환 - TableName에 대한 테이블
        //-------------------------------//
        public xUnityTable GetTable(string TableName) {
			xUnityTable Table = null;
			// Gives null for a name that is unknown or not loaded yet; the methods below call
			// straight into the result, so the table must be loaded first.
			this.Tables.TryGetValue(TableName, out Table);
			return Table;
		}

		//-------------------------------//
		// 반환 - 한 개의 키 검색
		//-------------------------------//
		public int GetKey(string TableName, string ColumnName, xXorString ColumnValue, int DefaultValue) {
			return this.GetTable(TableName).GetKey(ColumnName, ColumnValue, DefaultValue);
		}

		//-------------------------------//
		// 반환 - 여러 개의 키 검색
		//-------------------------------//
		public int GetKey(string TableName, string[] ColumnNames, xXorString[] ColumnValues, int DefaultValue) {
			return this.GetTable(TableName).GetKey(ColumnNames, ColumnValues, DefaultValue);
		}

		//-------------------------------//
		// 반환 - 여러 개의 키 검색
		//-------------------------------//
		public List<int> GetKeys(string TableName, string[] ColumnNames, xXorString[] ColumnValues) {
			return this.GetTable(TableName).GetKeys(ColumnNames, ColumnValues);
		}

		//-------------------------------//
		// 반환 - 한 개의 키 검색
		//-------------------------------//
		public List<int> GetKeys(string TableName, string ColumnName, xXorString ColumnValue) {
			return this.GetTable(TableName).GetKeys(ColumnName, ColumnValue);
		}

		//-------------------------------//
		// 설정 - 테이블의 인덱서 접근자 반환 또는 설정
		//-------------------------------//
		public string this[string TableName, int Row, string Column] {
			get {
				return this.GetTable(TableName).GetValue(Row, Column);
			}

			set {
                this.GetTable(TableName).SetValue(Row, Column, value);
			}
		}

		//-------------------------------//
		// 반환 - TableName에서 (Row,Column)에 있는 문자열 반환
		//-------------------------------//
		public string GetValue(string TableName, int Row, string Column) {
            // This reads the table's Table cell and casts it to string, while the indexer goes
            // through the table's GetValue.
            return (string)this.GetTable(TableName).Table[Row, Column];
		}

		//-------------------------------//
		// 반환 - TableName에서 (Row,Column)에 있는 문자열 반환
		//-------------------------------//
		public string GetValue(string TableName, string Row, string Column) {
			// The row text is converted with xConvert.ToInt32, with 0 passed as its default.
			return this.GetTable(TableName).GetValue(xConvert.ToInt32(Row, 0), Column);
		}

		// 현재 운영체제의 루트 경로를 반환한다.
		public static string DataRootDir() {
			string Dir = null;

			switch (Application.platform) {
				case RuntimePlatform.IPhonePlayer:
					Dir = Application.persistentDataPath;
					break;

				case RuntimePlatform.Android:
					// On Android the last segment of persistentDataPath is dropped, so bundle
					// files are looked for in its parent directory.
					Dir = Application.persistentDataPath.Substring(0, Application.persistentDataPath.LastIndexOf('/'));
					break;

				case RuntimePlatform.WebGLPlayer:
					Dir = Application.persistentDataPath;
					break;

				default:
					// Other platforms, including the editor and desktop players, read from
					// Application.dataPath.
					Dir = Application.dataPath;
					break;
			}

			return Dir;
		}

		#endregion // Function - Utility

		#region Function - Loading

		//-------------------------------//
		// 초기화
		//-------------------------------//
		protected override void Awake() {
			base.Awake();

			// Only the first manager to awake becomes I, but each instance gets its own
			// dictionary.
			if (null == I) {
				I = this;
			}

			this.Tables = new Dictionary<string, xUnityTable>();
		}

		//-------------------------------//
		// 코루틴 - 리소스가 준비될 때까지 대기한다.
		//-------------------------------//
		public virtual IEnumerator Load() {
			this.IsLoading = true;
			yield return StartCoroutine(this.LoadTables());
		}

		//-------------------------------//
		// 코루틴 - 테이블 데이터를 불러온다.
		//-------------------------------//
		public IEnumerator LoadTables() {
			if (null != this.TableNames) {
				foreach (xStringCheckKeyPair Pair in this.TableNames) {
					// Unchecked entries and tables already loaded are skipped, so a later Load
					// only fetches what is missing; Key is the table name and Value the bundle
					// file name.
					if (Pair.Check && !this.Tables.ContainsKey(Pair.Key)) {
						yield return StartCoroutine(this.LoadTable(Pair.Key, Pair.Value));
						// Waiting for the end of the frame between tables spreads the loading over
						// frames.
						yield return new WaitForEndOfFrame();
					}
				}
			}
			this.IsLoading = false;
		}

		//-------------------------------//
		// 코루틴 - 테이블 데이터를 불러온다.
		//-------------------------------//
		public virtual IEnumerator LoadTable(string TableName, string FileName) {

			xUnityTable Prefab = null;
			xUnityTable Table = null;

			if (this.LoadType == 0) {
				// Example: TablePath "Tables/" and table "Item" load Resources path "Tables/Item".
				string Path = this.TablePath + TableName;
				Prefab = Resources.Load<xUnityTable>(Path);
				if (null == Prefab) {
					this.Error("Resources.Load<xUnityTable>('" + Path + "') == null");
				}
			}
			else {
				// 애셋번들 로드
				string PathName = DataRootDir() + "/" + this.TablePath + FileName;
				WWW www = null;

				try {
					if (File.Exists(PathName)) {
						// Windows paths begin with a drive letter, so the file URL uses three
						// slashes there; other platforms' absolute paths already start with one.
						if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
							www = new WWW("file:///" + PathName);
						}
						else {
							www = new WWW("file://" + PathName);
						}
					}
				}
				catch (Exception e) {
					// A failure here only logs a warning; www stays null, and the Resources
					// fallback below takes over.
					this.Warning(e.Message);
				}

				if (null != www) {
					while (!www.isDone) {
						yield return new WaitForEndOfFrame();
					}

                    AssetBundle Bundle = www.assetBundle;

					if (null != Bundle) {
						AssetBundleRequest request = null;

						try {
							// An exception while starting the asset load leaves request null,
							// which leads to the Resources fallback.
							request = Bundle.LoadAssetAsync(TableName, typeof(xUnityTable));
						}
						catch {
						}

						if (null != request) {
							while (!request.isDone) {
								yield return new WaitForEndOfFrame();
							}

							Prefab = request.asset as xUnityTable;
                        }
                        // Unloading with false keeps the assets already loaded, so the prefab
                        // stays usable after the bundle is released.
                        Bundle.Unload(false);
                    }

                    www.Dispose();
                }

				// A missing file, a missing bundle or a missing asset all end up here and fall
				// back to Resources under TablePath plus TableName.
				if (null == Prefab) {
					this.Warning("WWW('file://" + PathName + "') == null");

					PathName = this.TablePath + TableName;
					Prefab = Resources.Load<xUnityTable>(PathName);
					if (null == Prefab) {
						this.Error("Resources.Load<xUnityTable>('" + PathName + "') == null");
					}
				}
			}

			// 완료
			if (null != Prefab) {
				// A copy of the prefab is stored and parented to this object, so tables loaded
				// from a bundle stay usable after it is unloaded.
				Table = Instantiate(Prefab, this.transform.position, this.transform.rotation) as xUnityTable;
				Table.name = TableName;
				Table.transform.parent = this.transform;
				// The indexer replaces any table already stored under the same name.
				this.Tables[TableName] = Table;
			}
        }
        #endregion // Function - Loading
    }
}
