using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// prefab を管理するクラスです。
/// </summary>
public class PrefabDatabase : MonoBehaviour
{
    private bool f_loaded;
    private List<PrefabInfo> f_prefabs = new List<PrefabInfo>();
    private List<TextInfo> f_texts = new List<TextInfo>();
    private List<PrefabInfo> f_loadQueue = new List<PrefabInfo>();

    /// <summary>デフォルトコンストラクタです。</summary>
    private PrefabDatabase()
    {
    }

    /// <summary>
    /// The single instance is created on first use of the class, on its own GameObject named
    /// "PrefabDatabase".
    /// </summary>
    private static PrefabDatabase instance = new GameObject("PrefabDatabase").AddComponent("PrefabDatabase") as PrefabDatabase;

    /// <summary>唯一のコンポーネントを管理します。</summary>
    public static PrefabDatabase GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// コンポーネントが初期化されるとき呼ばれます。
    /// </summary>
    protected void Awake()
    {
    }

    /// <summary>
    /// Updateが呼ばれる前に呼ばれます。
    /// </summary>
    protected void Start()
    {
    }

    /// <summary>
    /// フレーム毎に呼ばれます。
    /// </summary>
    protected void Update()
    {
        // Starts the loader only while no load coroutine is running, because LoadPrefab sets
        // f_loaded for its whole run.
        if(f_loadQueue.Count > 0 && f_loaded == false)
        {
            StartCoroutine("LoadPrefab");
        }
    }

    /// <summary>
    /// コンポーネントが破棄されるとき呼ばれます。
    /// </summary>
    protected void Destroy()
    {
    }

    private IEnumerator LoadPrefab()
    {
        int i = 0;

        // Marked before the loop so Update does not start a second coroutine on the next frame.
        this.f_loaded = true;
        while(this.f_loadQueue.Count > 0)
        {
            PrefabInfo info = this.f_loadQueue[0];
            // The entry is taken off the queue before loading, so entries queued during the
            // coroutine are picked up by the same loop.
            this.f_loadQueue.Remove(info);

            // path から prefabName を取得する（/以降）
            string[] pathData = info.name.Split('/');
            // Lookups use only the last path segment; for "ui/title/logo" the key is "logo".
            string name = pathData[pathData.Length - 1];

            PrefabInfo pi;

            // リストに存在しない場合だけ
            if (this.ExistsPrefab(info.name, info.type) == false)
            {
                pi = new PrefabInfo();
                
                pi.type = info.type;
                // The queued path already has the resolution placeholder replaced in
                // LoadPrefabAsync.
                pi.prefab = (GameObject)Resources.Load(info.path + info.name);
                pi.name = name;
                pi.prefabName = info.name;
                // A new entry starts with a reference count of one; each further load of the same
                // name adds one.
                pi.count = 1;
                
                // The entry is stored even when loading failed, so a missing prefab is still
                // counted and GetPrefab returns null for it.
                this.f_prefabs.Add(pi);
                if (pi.prefab == null)
                {
                    Debug.LogError("Error not prefab name:" + name);
                }
            }
            else
            {
                pi = this.GetPrefabInfo(name, info.type);
                pi.count++;
            }

            // Loads two prefabs per frame and then yields, spreading the work over frames; ten
            // queued prefabs take five frames.
            if (++i >= 2)
            {
                i = 0;
                yield return 0;
            }
        }
        // Cleared only after the queue is empty, which lets Update restart loading when new names
        // arrive later.
        this.f_loaded = false;
    }

    /// <summary>
    /// ロード中かどうかを確認します。
    /// </summary>
    /// <returns>ロード中かどうか（ true はロード中、 false はロードしていない ）</returns>
    public bool IsLoading()
    {
        // Counts as loading both while the coroutine runs and while names wait for the next
        // Update.
        if (this.f_loaded == false && this.f_loadQueue.Count == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// プレハブ情報クラスです。
    /// </summary>
    public class PrefabInfo
    {
        /// <summary>prefab の種類</summary>
        public PrefabDatabaseType type;
        
        /// <summary>プレハブ</summary>
        public GameObject prefab;

        /// <summary>利用してるスプライト数</summary>
        public int count;

        /// <summary>名前</summary>
        public string name = string.Empty;

        /// <summary>パス</summary>
        public string path = string.Empty;
 
        /// <summary>プレハブの名前</summary>
        public string prefabName = string.Empty;
    }

    /// <summary>
    /// テキスト情報クラスです。
    /// </summary>
    public class TextInfo
    {
        /// <summary>prefab の種類</summary>
        public PrefabDatabaseType type;

        /// <summary>プレハブ</summary>
        public TextAsset prefab;

        /// <summary>名前</summary>
        public string name = string.Empty;

        /// <summary>パス</summary>
        public string path = string.Empty;

        /// <summary>テキストの行</summary>
        public List<string> textLines = new List<string>();
    }

    /// <summary>
    /// Prefab の種類を列挙する列挙体です。
    /// </summary>
    public enum PrefabDatabaseType
    {
        /// <summary>指定なし</summary>
        None = 0,

        /// <summary>イメージ</summary>
        Image = 1,

        /// <summary>アニメーション</summary>
        Animation = 2,

        /// <summary>モデル</summary>
        Model = 3,

        /// <summary>メニュー</summary>
        Menu = 4,

        /// <summary>フォント</summary>
        Font = 5,
        
        /// <summary>テキスト</summary>
        Text = 6,
    }

#region PrefabDatabase basic

    /// <summary>
    /// プレハブを同期で読み込みます。
    /// </summary>
    /// <param name="prefabName">プレハブの名前</param>
    /// <param name="path">プレハブのパス（末尾は / で、名前は含めないこと）</param>
    /// <param name="prefabType">prefab の種類（指定しない場合は、 PrefabDatabaseType.None を指定してください）</param>
    public void LoadPrefabSync(string prefabName, string path, PrefabDatabaseType prefabType)
    {
        // "@@@@@" in the path is replaced by the current screen resolution string, so one call can
        // select resolution-specific folders.
        path = path.Replace("@@@@@", SystemWork.gameScreen.ResolutionToString());

        // path から prefabName を取得する（/以降）
        string[] pathData = prefabName.Split('/');
        // The entry is keyed by the last path segment, as in LoadPrefab.
        string name = pathData[pathData.Length - 1];

        PrefabInfo pi;

        // リストに存在しない場合だけ
        if (this.ExistsPrefab(prefabName, prefabType) == false)
        {
            pi = new PrefabInfo();

            pi.type = prefabType;
            // Path and name are concatenated directly, so the path must end with '/'.
            pi.prefab = (GameObject)Resources.Load(path + prefabName);
            pi.name = name;
            pi.prefabName = prefabName;
            pi.count = 1;
            
            // A failed load is logged but still recorded with a count of one and a null prefab.
            if (pi.prefab == null)
            {
                Debug.LogError("Error not prefab name:" + name);
            }
            
            this.f_prefabs.Add(pi);
        }
        else
        {
            pi = this.GetPrefabInfo(name, prefabType);
            // Repeated loads only raise the count; the asset is not loaded again.
            pi.count++;
        }
    }

    /// <summary>
    /// 複数のプレハブを同期で読み込みます。
    /// </summary>
    /// <param name="prefabNames">プレハブの名前</param>
    /// <param name="path">プレハブのパス（末尾は / で、名前は含めないこと）</param>
    /// <param name="prefabType">プレハブの種類（指定しない場合は、 PrefabDatabaseType.None を指定してください。）</param>
    public void LoadPrefabSync(string[] prefabNames, string path, PrefabDatabaseType prefabType)
    {
        foreach (string prefabName in prefabNames)
        {
            this.LoadPrefabSync(prefabName, path, prefabType);
        }
    }

    /// <summary>
    /// プレハブを非同期で読み込みます。
    /// </summary>
    /// <param name="prefabName">プレハブの名前</param>
    /// <param name="path">プレハブのパス（末尾は / で、名前は含めないこと）</param>
    /// <param name="prefabType">プレハブの種類（指定しない場合は、 PrefabDatabaseType.None を指定してください。）</param>
    public void LoadPrefabAsync(string prefabName, string path, PrefabDatabaseType prefabType)
    {
        // Resolution is substituted now, at queue time, not when the coroutine later loads the
        // prefab.
        path = path.Replace("@@@@@", SystemWork.gameScreen.ResolutionToString());

        PrefabInfo info = new PrefabInfo();
        info.type = prefabType;
        info.name = prefabName;
        info.path = path;
        // The queued entry holds the full name in name; LoadPrefab splits it when loading.
        this.f_loadQueue.Add(info);
    }

    /// <summary>
    /// 複数のプレハブを非同期で読み込みます。
    /// </summary>
    /// <param name="prefabNames">プレハブの名前</param>
    /// <param name="path">プレハブのパス（末尾は / で、名前は含めないこと）</param>
    /// <param name="prefabType">prefab の種類（指定しない場合は、 PrefabDatabaseType.None を指定してください。）</param>
    public void LoadPrefabAsync(string[] prefabNames, string path, PrefabDatabaseType prefabType)
    {
        foreach (string prefabName in prefabNames)
        {
            this.LoadPrefabAsync(prefabName, path, prefabType);
        }
    }
    
    /// <summary>
    /// アセットバンドルからプレハブを読み込みます。
    /// </summary>
    /// <param name="assetBundle">アセットバンドル（ C# 以外が得意な方が、 C#で処理する場合に指定するもの）</param>
    /// <param name="prefabName">プレハブの名前</param>
    /// <param name="prefabType">prefab の種類（指定しない場合は、 PrefabDatabaseType.None を指定してください）</param>
    public void LoadPrefabAssetBundle(AssetBundle assetBundle, string prefabName, PrefabDatabaseType prefabType)
    {
        // path から prefabName を取得する（/以降）
        string[] pathData = prefabName.Split('/');
        string name = pathData[pathData.Length - 1];

        PrefabInfo pi;

        // リストに存在しない場合だけ
        if (this.ExistsPrefab(prefabName, prefabType) == false)
        {
            pi = new PrefabInfo();

            pi.type = prefabType;
            // Loaded by name directly from the bundle; no path prefix or resolution substitution
            // applies here.
            pi.prefab = (GameObject)assetBundle.Load(prefabName, typeof(GameObject));
            pi.name = name;
            pi.prefabName = prefabName;
            pi.count = 1;

            if (pi.prefab == null)
            {
                Debug.LogError("Error not prefab name:" + name);
            }

            // Stored even when the bundle did not contain the prefab, as in the synchronous
            // loader.
            this.f_prefabs.Add(pi);
        }
        else
        {
            pi = this.GetPrefabInfo(name, prefabType);
            pi.count++;
        }
    }

    /// <summary>
    /// アセットバンドルから複数のプレハブを読み込みます。
    /// </summary>
    /// <param name="assetBundle">アセットバンドル（ C# 以外が得意な方が、 C#で処理する場合に指定するもの）</param>
    /// <param name="prefabNames">プレハブの名前</param>
    /// <param name="prefabType">prefab の種類（指定しない場合は、 PrefabDatabaseType.None を指定してください。）</param>
    public void LoadPrefabAssetBundle(AssetBundle assetBundle, string[] prefabNames, PrefabDatabaseType prefabType)
    {
        foreach (string prefabName in prefabNames)
        {
            this.LoadPrefabAssetBundle(assetBundle, prefabName, prefabType);
        }
    }

    /// <summary>
    /// プレハブを解放します。
    /// </summary>
    /// <param name="prefabName">プレハブの名前</param>
    /// <param name="prefabType">prefab の種類（指定しない場合は、 PrefabDatabaseType.None を指定してください。）</param>
    public void UnloadPrefab(string prefabName, PrefabDatabaseType prefabType)
    {
        foreach (PrefabInfo prefabInfo in this.f_prefabs)
        {
            // Matches on prefabName, the full name as passed to the loader, while Get and Exists
            // match on the last segment.
            if (prefabInfo.prefabName == prefabName && prefabInfo.type == prefabType)
            {
                // Each unload undoes one load; the entry is removed only when the count reaches
                // zero.
                prefabInfo.count--;
                if (prefabInfo.count == 0)
                {
                    this.f_prefabs.Remove(prefabInfo);
                    // Dropping the reference lets Resources.UnloadUnusedAssets free the asset
                    // later; nothing is unloaded here directly.
                    prefabInfo.prefab = null;
                }
                // Leaving the loop right after Remove keeps the foreach from continuing over the
                // modified list.
                break;
            }
        }
        // Removes any null entries from the list; prefab entries are never null as added here.
        this.f_prefabs.RemoveAll(e => e == null);
    }

    /// <summary>
    /// 複数のプレハブを解放します。
    /// </summary>
    /// <param name="prefabNames">プレハブの名前</param>
    /// <param name="prefabType">prefab の種類（指定しない場合は、 PrefabDatabaseType.None を指定してください。）</param>
    public void UnloadPrefab(string[] prefabNames, PrefabDatabaseType prefabType)
    {
        foreach (string prefabName in prefabNames)
        {
            this.UnloadPrefab(prefabName, prefabType);
        }
    }

    /// <summary>
    /// プレハブを取得します。
    /// </summary>
    /// <param name="prefabName">プレハブの名前</param>
    /// <param name="prefabType">プレハブの種類（指定しない場合は、 PrefabDatabaseType.None を指定してください。）</param>
    /// <returns>プレハブ（プレハブがない場合は、 null ）</returns>
    public GameObject GetPrefab(string prefabName, PrefabDatabaseType prefabType)
    {
        foreach (PrefabInfo prefabInfo in this.f_prefabs)
        {
            // Matches the last path segment stored in name, not the full name used when loading.
            if (prefabInfo.name == prefabName && prefabInfo.type == prefabType)
            {
                return prefabInfo.prefab;
            }
        }
        return null;
    }

    /// <summary>
    /// プレハブ情報を取得します。
    /// </summary>
    /// <param name="prefabName">プレハブの名前</param>
    /// <param name="prefabType">prefab の種類（指定しない場合は、 PrefabDatabaseType.None を指定してください。）</param>
    /// <returns>プレハブ情報（プレハブ情報がない場合は、 null ）</returns>
    public PrefabInfo GetPrefabInfo(string prefabName, PrefabDatabaseType prefabType)
    {
        foreach (PrefabInfo prefabInfo in this.f_prefabs)
        {
            if (prefabInfo.name == prefabName && prefabInfo.type == prefabType)
            {
                return prefabInfo;
            }
        }
        return null;
    }

    /// <summary>
    /// プレハブが存在するかを確認します。
    /// </summary>
    /// <param name="prefabName">プレハブの名前</param>
    /// <param name="prefabType">prefab の種類（指定しない場合は、 PrefabDatabaseType.None を指定してください。）</param>
    /// <returns>プレハブがあるかどうか（ true はある場合、 false はない場合 ）</returns>
    public bool ExistsPrefab(string prefabName, PrefabDatabaseType prefabType)
    {
        foreach (PrefabInfo prefabInfo in this.f_prefabs)
        {
            if (prefabInfo.name == prefabName && prefabInfo.type == prefabType)
            {
                return true;
            }
        }
        return false;
    }
    
#endregion

#region PrefabDatabase type

    #region Image

    /// <summary>
    /// 画像を読み込みます。
    /// </summary>
    /// <param name="imageName">画像の名前</param>
    /// <param name="path">画像のパス（末尾は / で、名前は含めないこと）</param>
    public void LoadImage(string imageName, string path = "SpritePrefabs/image/")
    {
        this.LoadPrefabSync(imageName, path, PrefabDatabaseType.Image);
    }

    /// <summary>
    /// 複数の画像を読み込みます。
    /// </summary>
    /// <param name="imageNames">画像の名前</param>
    /// <param name="path">画像のパス（末尾は / で、名前は含めないこと）</param>
    public void LoadImage(string[] imageNames, string path = "SpritePrefabs/image/")
    {
        this.LoadPrefabSync(imageNames, path, PrefabDatabaseType.Image);
    }

    /// <summary>
    /// 画像を非同期的に読み込みます。（シーンの切り替わり時などに読み込むイメージを制御できるようになります。）
    /// </summary>
    /// <param name="imageName">画像の名前</param>
    /// <param name="path">画像のパス（末尾は / で、名前は含めないこと）</param>
    public void LoadImageAsync(string imageName, string path = "SpritePrefabs/image/")
    {
        this.LoadPrefabAsync(imageName, path, PrefabDatabaseType.Image);
    }

    /// <summary>
    /// 複数の画像を非同期的に読み込みます。（シーンの切り替わり時などに読み込むイメージを制御できるようになります。）
    /// </summary>
    /// <param name="imageNames">画像の名前</param>
    /// <param name="path">画像のパス（末尾は / で、名前は含めないこと）</param>
    public void LoadImageAsync(string[] imageNames, string path = "SpritePrefabs/image/")
    {
        this.LoadPrefabAsync(imageNames, path, PrefabDatabaseType.Image);
    }

    /// <summary>
    /// 画像を解放します。
    /// </summary>
    /// <param name="imageName">画像の名前</param>
    public void UnloadImage(string imageName)
    {
        this.UnloadPrefab(imageName, PrefabDatabaseType.Image);
    }

    /// <summary>
    /// 複数の画像を解放します。
    /// </summary>
    /// <param name="imageNames">画像の名前</param>
    public void UnloadImage(string[] imageNames)
    {
        this.UnloadPrefab(imageNames, PrefabDatabaseType.Image);
    }

    /// <summary>
    /// 画像を取得します。
    /// </summary>
    /// <param name="imageName">画像の名前</param>
    /// <returns>画像のプレハブ（画像がない場合は、 null ）</returns>
    public GameObject GetImage(string imageName)
    {
        return this.GetPrefab(imageName, PrefabDatabaseType.Image);
    }

    /// <summary>
    /// 画像の存在を確認します。
    /// </summary>
    /// <param name="imageName">画像の名前</param>
    /// <returns>画像のプレハブがあるかどうか（ true はある場合、 false はない場合 ）</returns>
    public bool ExistsImage(string imageName)
    {
        return this.ExistsPrefab(imageName, PrefabDatabaseType.Image);
    }

    #region AssetBundle
    /// <summary>
    /// 画像をアセットバンドルから読み込みます。
    /// </summary>
    /// <param name="assetBundle">アセットバンドル（読み込み元）</param>
    /// <param name="imageName">読み込む画像の名前</param>
    public void LoadAssetBundleImage(AssetBundle assetBundle, string imageName)
    {
        this.LoadPrefabAssetBundle(assetBundle, imageName, PrefabDatabaseType.Image);
    }

    /// <summary>
    /// 画像をアセットバンドルから読み込みます。
    /// </summary>
    /// <param name="assetBundle">アセットバンドル（読み込み元）</param>
    /// <param name="imageNames">読み込む複数の画像の名前</param>
    public void LoadAssetBundleImage(AssetBundle assetBundle, string[] imageNames)
    {
        this.LoadPrefabAssetBundle(assetBundle, imageNames, PrefabDatabaseType.Image);
    }

    /// <summary>
    /// 画像を解放します。
    /// </summary>
    /// <param name="imageName">画像の名前</param>
    public void UnloadAssetBundleImage(string imageName)
    {
        this.UnloadPrefab(imageName, PrefabDatabaseType.Image);
    }

    /// <summary>
    /// 複数の画像を解放します。
    /// </summary>
    /// <param name="imageNames">画像の名前</param>
    public void UnloadAssetBundleImage(string[] imageNames)
    {
        this.UnloadPrefab(imageNames, PrefabDatabaseType.Image);
    }
    #endregion

    #endregion

    #region Animation

    /// <summary>
    /// アニメーションを同期で読み込みます。
    /// </summary>
    /// <param name="animationName">アニメーションの名前</param>
    /// <param name="path">アニメーションのパス（末尾は / で、名前は含めないこと）</param>
    public void LoadAnimation(string animationName, string path = "SpritePrefabs/animation/")
    {
        this.LoadPrefabSync(animationName, path, PrefabDatabaseType.Animation);
    }

    /// <summary>
    /// 複数のアニメーションを読み込みます。
    /// </summary>
    /// <param name="animationNames">アニメーションの名前</param>
    /// <param name="path">アニメーションのパス（末尾は / で、名前は含めないこと）</param>
    public void LoadAnimation(string[] animationNames, string path = "SpritePrefabs/animation/")
    {
        this.LoadPrefabSync(animationNames, path, PrefabDatabaseType.Animation);
    }

    /// <summary>
    /// アニメーションを非同期的に読み込みます。（シーンの切り替わり時などに読み込むイメージを制御できるようになります。）
    /// </summary>
    /// <param name="animationName">アニメーションの名前</param>
    /// <param name="path">アニメーションのパス（末尾は / で、名前は含めないこと）</param>
    public void LoadAnimationAsync(string animationName, string path = "SpritePrefabs/animation/")
    {
        this.LoadPrefabAsync(animationName, path, PrefabDatabaseType.Animation);
    }

    /// <summary>
    /// 複数のアニメーションを非同期的に読み込みます。（シーンの切り替わり時などに読み込むイメージを制御できるようになります。）
    /// </summary>
    /// <param name="animationNames">アニメーションの名前</param>
    /// <param name="path">アニメーションのパス（末尾は / で、名前は含めないこと）</param>
    public void LoadAnimationAsync(string[] animationNames, string path = "SpritePrefabs/animation/")
    {
        this.LoadPrefabAsync(animationNames, path, PrefabDatabaseType.Animation);
    }

    /// <summary>
    /// アニメーションを解放します。
    /// </summary>
    /// <param name="animationName">アニメーションの名前</param>
    public void UnloadAnimation(string animationName)
    {
        this.UnloadPrefab(animationName, PrefabDatabaseType.Animation);
    }

    /// <summary>
    /// 複数のアニメーションを解放します。
    /// </summary>
    /// <param name="animationName">アニメーションの名前</param>
    public void UnloadAnimation(string[] animationName)
    {
        this.UnloadPrefab(animationName, PrefabDatabaseType.Animation);
    }

    /// <summary>
    /// アニメーションを取得します。
    /// </summary>
    /// <param name="animationName">アニメーションの名前</param>
    /// <returns>アニメーションのプレハブ（アニメーションがない場合は、 null ）</returns>
    public GameObject GetAnimation(string animationName)
    {
        return this.GetPrefab(animationName, PrefabDatabaseType.Animation);
    }

    /// <summary>
    /// アニメーションの存在を確認します。
    /// </summary>
    /// <param name="animationName">アニメーションの名前</param>
    /// <returns>アニメーションのプレハブがあるかどうか（ true はある場合、 false はない場合 ）</returns>
    public bool ExistsAnimation(string animationName)
    {
        return this.ExistsPrefab(animationName, PrefabDatabaseType.Animation);
    }

    /// <summary>
    /// アニメーションをアセットバンドルから読み込みます。
    /// </summary>
    /// <param name="assetBundle">アセットバンドル（読み込み元）</param>
    /// <param name="animationName">読み込むアニメーションの名前</param>
    public void LoadAssetBundleAnimation(AssetBundle assetBundle, string animationName)
    {
        this.LoadPrefabAssetBundle(assetBundle, animationName, PrefabDatabaseType.Animation);
    }

    /// <summary>
    /// アニメーションをアセットバンドルから読み込みます。
    /// </summary>
    /// <param name="assetBundle">アセットバンドル（読み込み元）</param>
    /// <param name="animationNames">読み込む複数のアニメーションの名前</param>
    public void LoadAssetBundleAnimation(AssetBundle assetBundle, string[] animationNames)
    {
        this.LoadPrefabAssetBundle(assetBundle, animationNames, PrefabDatabaseType.Animation);
    }

    /// <summary>
    /// アニメーションを解放します。
    /// </summary>
    /// <param name="animationName">アニメーションの名前</param>
    public void UnloadAssetBundleAnimation(string animationName)
    {
        this.UnloadPrefab(animationName, PrefabDatabaseType.Animation);
    }

    /// <summary>
    /// 複数のアニメーションを解放します。
    /// </summary>
    /// <param name="animationNames">アニメーションの名前</param>
    public void UnloadAssetBundleAnimation(string[] animationNames)
    {
        this.UnloadPrefab(animationNames, PrefabDatabaseType.Animation);
    }

    #endregion

    #region Model

    /// <summary>
    /// モデルを同期で読み込みます。
    /// </summary>
    /// <param name="modelName">モデルの名前</param>
    /// <param name="path">モデルのパス（末尾は / で、名前は含めないこと）</param>
    public void LoadModel(string modelName, string path = "ModelPrefabs/model/")
    {
        this.LoadPrefabSync(modelName, path, PrefabDatabaseType.Model);
    }

    /// <summary>
    /// 複数のモデルを読み込みます。
    /// </summary>
    /// <param name="modelNames">モデルの名前</param>
    /// <param name="path">モデルのパス（末尾は / で、名前は含めないこと）</param>
    public void LoadModel(string[] modelNames, string path = "ModelPrefabs/model/")
    {
        this.LoadPrefabSync(modelNames, path, PrefabDatabaseType.Model);
    }

    /// <summary>
    /// モデルを解放します。
    /// </summary>
    /// <param name="modelName">モデルの名前</param>
    public void UnloadModel(string modelName)
    {
        this.UnloadPrefab(modelName, PrefabDatabaseType.Model);
    }

    /// <summary>
    /// 複数のモデルを解放します。
    /// </summary>
    /// <param name="modelNames">モデルの名前</param>
    public void UnloadModel(string[] modelNames)
    {
        this.UnloadPrefab(modelNames, PrefabDatabaseType.Model);
    }

    /// <summary>
    /// モデルを取得します。
    /// </summary>
    /// <param name="modelName">モデルの名前</param>
    /// <returns>モデルのプレハブ（モデルがない場合は、 null ）</returns>
    public GameObject GetModel(string modelName)
    {
        return this.GetPrefab(modelName, PrefabDatabaseType.Model);
    }

    /// <summary>
    /// モデルの存在を確認します。
    /// </summary>
    /// <param name="modelName">モデルの名前</param>
    /// <returns>モデルのプレハブがあるかどうか（ true はある場合、 false はない場合 ）</returns>
    public bool ExistsModel(string modelName)
    {
        return this.ExistsPrefab(modelName, PrefabDatabaseType.Model);
    }

    /// <summary>
    /// モデルをアセットバンドルから読み込みます。
    /// </summary>
    /// <param name="assetBundle">アセットバンドル（読み込み元）</param>
    /// <param name="modelName">読み込むモデルの名前</param>
    public void LoadAssetBundleModel(AssetBundle assetBundle, string modelName)
    {
        this.LoadPrefabAssetBundle(assetBundle, modelName, PrefabDatabaseType.Model);
    }

    /// <summary>
    /// モデルをアセットバンドルから読み込みます。
    /// </summary>
    /// <param name="assetBundle">アセットバンドル（読み込み元）</param>
    /// <param name="modelNames">読み込む複数のモデルの名前</param>
    public void LoadModel(AssetBundle assetBundle, string[] modelNames)
    {
        this.LoadPrefabAssetBundle(assetBundle, modelNames, PrefabDatabaseType.Model);
    }

    /// <summary>
    /// モデルを解放します。
    /// </summary>
    /// <param name="modelName">モデルの名前</param>
    public void UnloadAssetBundleModel(string modelName)
    {
        this.UnloadPrefab(modelName, PrefabDatabaseType.Model);
    }

    /// <summary>
    /// 複数のモデルを解放します。
    /// </summary>
    /// <param name="modelNames">モデルの名前</param>
    public void UnloadAssetBundleModel(string[] modelNames)
    {
        this.UnloadPrefab(modelNames, PrefabDatabaseType.Model);
    }

    #endregion

    #region Menu

    /// <summary>
    /// メニューを同期で読み込みます。
    /// </summary>
    /// <param name="menuName">メニューの名前</param>
    /// <param name="path">メニューのパス（末尾は / で、名前は含めないこと）</param>
    public void LoadMenu(string menuName, string path = "MenuPrefab/menu/")
    {
        this.LoadPrefabSync(menuName, path, PrefabDatabaseType.Menu);
    }

    /// <summary>
    /// 複数のメニューを読み込みます。
    /// </summary>
    /// <param name="menuNames">メニューの名前</param>
    /// <param name="path">メニューのパス（末尾は / で、名前は含めないこと）</param>
    public void LoadMenu(string[] menuNames, string path = "MenuPrefab/menu/")
    {
        this.LoadPrefabSync(menuNames, path, PrefabDatabaseType.Menu);
    }

    /// <summary>
    /// メニューを解放します。
    /// </summary>
    /// <param name="menuName">メニューの名前</param>
    public void UnloadMenu(string menuName)
    {
        this.UnloadPrefab(menuName, PrefabDatabaseType.Menu);
    }

    /// <summary>
    /// 複数のメニューを解放します。
    /// </summary>
    /// <param name="menuNames">メニューの名前</param>
    public void UnloadMenu(string[] menuNames)
    {
        this.UnloadPrefab(menuNames, PrefabDatabaseType.Menu);
    }

    /// <summary>
    /// メニューを取得します。
    /// </summary>
    /// <param name="menuName">メニューの名前</param>
    /// <returns>メニューのプレハブ（メニューがない場合は、 null ）</returns>
    public GameObject GetMenu(string menuName)
    {
        return this.GetPrefab(menuName, PrefabDatabaseType.Menu);
    }

    #endregion

    #region オリジナルフォントシステム
    /// <summary>
    /// フォントを同期で読み込みます。
    /// </summary>
    /// <param name="fontName">フォントの名前</param>
    /// <param name="path">フォントのパス（末尾は / で、名前は含めないこと）</param>
    public void LoadFont(string fontName, string path = "FontPrefabs/")
    {
        this.LoadPrefabSync(fontName, path, PrefabDatabaseType.Font);
    }

    /// <summary>
    /// 複数のフォントを読み込みます。
    /// </summary>
    /// <param name="fontNames">フォントの名前</param>
    /// <param name="path">フォントのパス（末尾は / で、名前は含めないこと）</param>
    public void LoadFont(string[] fontNames, string path = "FontPrefabs/")
    {
        this.LoadPrefabSync(fontNames, path, PrefabDatabaseType.Font);
    }

    /// <summary>
    /// フォントを解放します。
    /// </summary>
    /// <param name="fontName">フォントの名前</param>
    public void UnloadFont(string fontName)
    {
        this.UnloadPrefab(fontName, PrefabDatabaseType.Font);
    }

    /// <summary>
    /// 複数のフォントを解放します。
    /// </summary>
    /// <param name="fontNames">フォントの名前</param>
    public void UnloadFont(string[] fontNames)
    {
        this.UnloadPrefab(fontNames, PrefabDatabaseType.Font);
    }

    /// <summary>
    /// フォントを取得します。
    /// </summary>
    /// <param name="fontName">フォントの名前</param>
    /// <returns>フォントのプレハブ（フォントがない場合は、 null ）</returns>
    public GameObject GetFont(string fontName)
    {
        return this.GetPrefab(fontName, PrefabDatabaseType.Font);
    }

    /// <summary>
    /// フォントの存在を確認します。
    /// </summary>
    /// <param name="fontName">フォントの名前</param>
    /// <returns>フォントのプレハブがあるかどうか（ true はある場合、 false はない場合 ）</returns>
    public bool ExistsFont(string fontName)
    {
        return this.ExistsPrefab(fontName, PrefabDatabaseType.Font);
    }
    #endregion

    /// <summary>
    /// テキストのプレハブを同期で読み込みます。
    /// </summary>
    /// <param name="textName">テキストのプレハブの名前</param>
    /// <param name="path">テキストのプレハブのパス（末尾は / で、名前は含めないこと）</param>
    public void LoadText(string textName, string path = "TextPrefabs/")
    {
        // path から textName を取得する（/以降）
        string[] pathData = textName.Split('/');
        // Texts are keyed by the last path segment, like prefabs.
        string name = pathData[pathData.Length - 1];

        // Texts are not reference-counted; each call adds another entry even for the same name.
        TextInfo ti = new TextInfo();
        ti.type = PrefabDatabaseType.Text;
        ti.prefab = (TextAsset)Resources.Load(path + textName);
        ti.name = name;

        // 改行
        string str = ti.prefab.text;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < str.Length; i++)
        {
            // Splits on CR, LF or CRLF, treating CRLF as one break, so "a\r\nb\n" gives lines "a"
            // and "b".
            if (str[i] == '\r' || str[i] == '\n')
            {
                ti.textLines.Add(sb.ToString());
                sb.Remove(0, sb.Length);
                if (str[i] == '\r' && i + 1 < str.Length && str[i + 1] == '\n')
                {
                    i++;
                }
            }
            else
            {
                sb.Append(str[i]);
            }
        }
        if (sb.Length > 0)
        {
            ti.textLines.Add(sb.ToString());
        }

        this.f_texts.Add(ti);
    }

    /// <summary>
    /// 複数のテキストのプレハブを同期で読み込みます。
    /// </summary>
    /// <param name="textNames">テキストの名前</param>
    /// <param name="path">テキストのパス（末尾は / で、名前は含めないこと）</param>
    public void LoadText(string[] textNames, string path = "TextPrefabs/")
    {
        foreach (string textName in textNames)
        {
            this.LoadText(textName, path);
        }
    }

    /// <summary>
    /// テキストのプレハブを解放します。
    /// </summary>
    /// <param name="textName">テキストのプレハブの名前</param>
    public void UnloadText(string textName)
    {
        // path から textName を取得する（/以降）
        string[] pathData = textName.Split('/');
        string name = pathData[pathData.Length - 1];

        foreach (TextInfo textInfo in this.f_texts)
        {
            if (textInfo.name == name && textInfo.type == PrefabDatabaseType.Text)
            {
                // Removes only the first entry with that name, so each load needs its own unload.
                this.f_texts.Remove(textInfo);
                // Breaking right after Remove keeps the foreach from continuing over the modified
                // list.
                break;
            }
        }
        this.f_texts.RemoveAll(e => e == null);
    }

    /// <summary>
    /// 複数のテキストのプレハブを解放します。
    /// </summary>
    /// <param name="textNames">テキストのプレハブの名前</param>
    public void UnloadText(string[] textNames)
    {
        foreach (string textName in textNames)
        {
            this.UnloadText(textName);
        }
    }

    /// <summary>
    /// テキストのプレハブを取得します。
    /// </summary>
    /// <param name="textName">テキストのプレハブの名前</param>
    /// <returns>テキストのプレハブ（テキストのプレハブがない場合は、 null ）</returns>
    public TextAsset GetText(string textName)
    {
        foreach (TextInfo textInfo in this.f_texts)
        {
            if (textInfo.name == textName && textInfo.type == PrefabDatabaseType.Text)
            {
                return textInfo.prefab;
            }
        }
        return null;
    }

    /// <summary>
    /// テキスト情報を取得します。
    /// </summary>
    /// <param name="textName">テキストのプレハブの名前</param>
    /// <returns>テキスト情報種（テキスト情報がない場合は、 null ）</returns>
    public TextInfo GetTextInfo(string textName)
    {
        foreach (TextInfo textInfo in this.f_texts)
        {
            if (textInfo.name == textName && textInfo.type == PrefabDatabaseType.Text)
            {
                return textInfo;
            }
        }
        return null;
    }

    /// <summary>
    /// テキストが存在するかを確認します。
    /// </summary>
    /// <param name="textName">テキストのプレハブの名前</param>
    /// <returns>テキストのプレハブがあるかどうか（ true はある場合、 false はない場合 ）</returns>
    public bool ExistsText(string textName)
    {
        foreach (TextInfo textInfo in this.f_texts)
        {
            if (textInfo.name == textName && textInfo.type == PrefabDatabaseType.Text)
            {
                return true;
            }
        }
        return false;
    }

#endregion

}
