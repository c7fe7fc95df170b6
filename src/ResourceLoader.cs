using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リソースを同期的に読み込むをクラスです。
/// </summary>
public class ResourceLoader : UnityEngine.Object
{
    #region Text

    /// <summary>
    /// テキストを読み込みます。
    /// </summary>
    /// <param name="name">テキストの名前</param>
    /// <param name="path">テキストのパス（末尾は / で、名前は含めないこと）</param>
    /// <returns>テキスト</returns>
    public static TextAsset LoadText(string name, string path = "TextPrefabs/")
    {
        // Returns null when the asset is missing or is not a TextAsset.
        return Resources.Load(path + name) as TextAsset;
    }

    /// <summary>
    /// 複数のテキストを読み込みます。
    /// </summary>
    /// <param name="names">テキストの名前</param>
    /// <param name="path">テキストのパス（末尾は / で、名前は含めないこと）</param>
    /// <returns>複数のテキスト</returns>
    public static TextAsset[] LoadText(string[] names, string path = "TextPrefabs/")
    {
        // The result has one slot per name in the same order; missing assets leave null in their
        // slot.
        TextAsset[] retVal = new TextAsset[names.Length];
        int count = 0;
        foreach (string name in names)
        {
            retVal[count++] = LoadText(name, path);
        }
        return retVal;
    }

    #endregion

    #region Texture2D

    /// <summary>
    /// テクスチャを読み込みます。
    /// </summary>
    /// <param name="name">テクスチャの名前</param>
    /// <param name="path">テクスチャのパス（末尾は / で、名前は含めないこと）</param>
    /// <returns>テクスチャ</returns>
    public static Texture2D LoadTexture2D(string name, string path = "Textures/")
    {
        // Only textures substitute the resolution placeholder among these loaders.
        path = path.Replace("@@@@@", SystemWork.gameScreen.ResolutionToString());
        return Resources.Load(path + name) as Texture2D;
    }

    /// <summary>
    /// 複数のテクスチャを読み込みます。
    /// </summary>
    /// <param name="names">テクスチャの名前</param>
    /// <param name="path">テクスチャのパス（末尾は / で、名前は含めないこと）</param>
    /// <returns>複数のテクスチャ</returns>
    public static Texture2D[] LoadTexture2D(string[] names, string path = "Textures/")
    {
        Texture2D[] retVal = new Texture2D[names.Length];
        int count = 0;
        foreach (string name in names)
        {
            retVal[count++] = LoadTexture2D(name, path);
        }
        return retVal;
    }

    #endregion

    #region AudioClip
    
    /// <summary>
    /// オーディオを読み込みます。
    /// </summary>
    /// <param name="name">オーディオの名前</param>
    /// <param name="path">オーディオのパス（末尾は / で、名前は含めないこと）</param>
    /// <returns>オーディオ</returns>
    public static AudioClip LoadAudioClip(string name, string path = "SoundPrefabs/")
    {
        return Resources.Load(path + name) as AudioClip;
    }

    /// <summary>
    /// 複数のオーディオを読み込みます。
    /// </summary>
    /// <param name="names">オーディオの名前</param>
    /// <param name="path">オーディオのパス（末尾は / で、名前は含めないこと）</param>
    /// <returns>複数のオーディオ</returns>
    public static AudioClip[] LoadAudioClip(string[] names, string path = "SoundPrefabs/")
    {
        AudioClip[] retVal = new AudioClip[names.Length];
        int count = 0;
        foreach (string name in names)
        {
            retVal[count++] = LoadAudioClip(name, path);
        }
        return retVal;
    }

    #endregion

    #region SsAnimation

    /// <summary>
    /// アニメーションを読み込みます。
    /// </summary>
    /// <param name="name">アニメーションの名前</param>
    /// <param name="path">アニメーションのパス（末尾は / で、名前は含めないこと）</param>
    /// <returns>アニメーション</returns>
    public static SsAnimation LoadAnimation(string name, string path = "SpritePrefabs/animation/")
    {
        // Returns null when the asset is missing or is not an SsAnimation.
        return Resources.Load(path + name) as SsAnimation;
    }

    /// <summary>
    /// 複数のアニメーションを読み込みます。
    /// </summary>
    /// <param name="names">アニメーションの名前</param>
    /// <param name="path">アニメーションのパス（末尾は / で、名前は含めないこと）</param>
    /// <returns>複数のアニメーション</returns>
    public static SsAnimation[] LoadAnimation(string[] names, string path = "SpritePrefabs/animation/")
    {
        SsAnimation[] retVal = new SsAnimation[names.Length];
        int count = 0;
        foreach (string name in names)
        {
            retVal[count++] = LoadAnimation(name, path);
        }
        return retVal;
    }

    #endregion

    #region Binary

    /// <summary>
    /// バイナリを読み込みます。
    /// </summary>
    /// <param name="name">バイナリの名前</param>
    /// <param name="path">バイナリのパス（末尾は / で、名前は含めないこと）</param>
    /// <returns>バイナリ</returns>
    public static TextAsset LoadBinary(string name, string path = "BinaryPrefabs/")
    {
        return Resources.Load(path + name) as TextAsset;
    }

    /// <summary>
    /// バイナリを読み込みます。
    /// </summary>
    /// <param name="names">バイナリの名前</param>
    /// <param name="path">バイナリのパス（末尾は / で、名前は含めないこと）</param>
    /// <returns>バイナリ</returns>
    public static byte[] LoadBinary(string[] names, string path = "BinaryPrefabs/")
    {
        List<byte> retVal = new List<byte>();
        foreach (string name in names)
        {
            retVal.AddRange(LoadBinary(name, path).bytes);
        }
        return retVal.ToArray();
    }

    #endregion

    #region PhysicMaterial

    /// <summary>
    /// 物理マテリアルを読み込みます。
    /// </summary>
    /// <param name="name">物理マテリアルの名前</param>
    /// <param name="path">物理マテリアルのパス（末尾は / で、名前は含めないこと）</param>
    /// <returns>物理マテリアル</returns>
    public static PhysicMaterial LoadPhysicMaterial(string name, string path = "Materials/")
    {
        return Resources.Load(path + name) as PhysicMaterial;
    }

    /// <summary>
    /// 複数の物理マテリアルを読み込みます。
    /// </summary>
    /// <param name="names">物理マテリアルの名前</param>
    /// <param name="path">物理マテリアルのパス（末尾は / で、名前は含めないこと）</param>
    /// <returns>物理マテリアル</returns>
    public static PhysicMaterial[] LoadPhysicMaterial(string[] names, string path = "Materials/")
    {
        PhysicMaterial[] retVal = new PhysicMaterial[names.Length];
        int count = 0;
        foreach (string name in names)
        {
            retVal[count++] = LoadPhysicMaterial(name, path);
        }
        return retVal;
    }

    #endregion

    /// <summary>
    /// 使われていないリソースを解放します。
    /// </summary>
    public static void UnloadUnused()
    {
        // Frees only assets no longer referenced, such as prefabs dropped when their count in the
        // prefab database reached zero.
        Resources.UnloadUnusedAssets();
    }
}
