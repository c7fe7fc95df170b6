/*
 * Collects static helpers used across the game: angle, distance and overlap tests for rectangles,
 * circles and rotated boxes, colour conversion, text lookup, platform and language checks, a
 * camera registry, byte-array slicing, local-time Unix seconds, clamping, digit counting, fog and
 * motion-sensor access, and byte-width string truncation. Three pieces of static state are shared
 * between calls: f_cameras, filled by AddCamera and walked by the remove methods; f_acceleration,
 * zeroed by the gyro enable and disable calls and smoothed by GetAcceleration; and the cached
 * f_operationSystem. The rotated-box test takes its axes from BoundingBox and does its projections
 * with Vector.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Most members are static; the rotated-box HitTest and its CheckObbLine helper are instance
/// members, so they are reached through an instance.
/// </summary>
public class Utility : UnityEngine.Object {
    /// <summary>
    /// Low-pass filter memory for GetAcceleration: each call blends the new reading into it, so it
    /// must persist between calls; EnableGyroSensor and DisableGyroSensor reset it to zero.
    /// </summary>
    private static Vector3 f_acceleration = new Vector3();
    /// <summary>
    /// Cameras made by AddCamera; a destroyed GameCamera compares equal to null under Unity's
    /// object equality, so each method that walks the list first purges such entries.
    /// </summary>
    private static List<GameCamera> f_cameras = new List<GameCamera>();

    // カメラ情報
    protected class CameraInfo {
        public string   name   = string.Empty;
        public Camera   camera = null;

    }

        //--------------------------------------------------------------------------
        // アークタンジェントを使って角度算出
        //--------------------------------------------------------------------------
        public static float CalcAngle(float ax, float ay, float bx, float by) {
            // Atan2 returns -180 to 180 degrees measured from +x toward +y; negatives are lifted
            // by 360 so the result lies in [0, 360). E.g. from (0,0) to (0,-1) Atan2 gives -90,
            // returned as 270.
            float angle = Mathf.Atan2(by - ay, bx - ax) * 180.0f / Mathf.PI;
            if (angle < 0.0f) {
                angle += 360.0f;
            }
            return angle;
        }
    
        public static float CalcAngle(Vector2 ap, Vector2 bp) {
            return CalcAngle(ap.x, ap.y, bp.x, bp.y);
        }

        //--------------------------------------------------------------------------
        // 三平方の定理を使って距離算出
        //--------------------------------------------------------------------------
        public static float CalcDistance(float ax, float ay, float bx, float by) {
            float xs = Mathf.Abs(bx - ax);
            float ys = Mathf.Abs(by - ay);
            // E.g. (1,1) to (4,5): sides 3 and 4, result 5.
            return Mathf.Sqrt(xs * xs + ys * ys);
        }

        //--------------------------------------------------------------------------
        // 三平方の定理を使って距離算出
        //--------------------------------------------------------------------------
        public static float CalcDistance(Vector2 a, Vector2 b) {
            return CalcDistance(a.x, a.y, b.x, b.y);
        }

        //--------------------------------------------------------------------------
        // Unityのタイムスケールを設定
        //--------------------------------------------------------------------------
        public static void SetTimeScale(float time) {
            // Sets Unity's global time scale, so every value scaled by it changes; e.g. 0 stops
            // scaled time and 0.5 halves its speed.
            Time.timeScale = time;
        }

        //--------------------------------------------------------------------------
        // Unityのタイムスケールを取得
        //--------------------------------------------------------------------------
        public static float GetTimeScale() {
            return Time.timeScale;
        }

        //--------------------------------------------------------------------------
        // 矩形同士の当たり判定
        //--------------------------------------------------------------------------
        public static bool HitTest(Rect ra, Rect rb) {
            // Strict comparisons mean rectangles that only share an edge do not hit; e.g. ra at x
            // 0 with width 10 and rb at x 10: 10 > 10 is false. Widths and heights are assumed
            // non-negative.
            if ((ra.x                 < (rb.x + rb.width )) &&
                ((ra.x + ra.width )   > rb.x ) &&
                (ra.y                 < (rb.y + rb.height)) &&
                ((ra.y + ra.height )  > rb.y )) {
                return true;
            }
            return false;
        }

        //--------------------------------------------------------------------------
        // 円同士の当たり判定
        //--------------------------------------------------------------------------
        public static bool HitTest(Circle ca, Circle cb) {
            // 三平方の定理を使って、X座標とY座標から座標Z(距離)を算出
            if ((ca.x - cb.x) * (ca.x - cb.x) + (ca.y - cb.y) * (ca.y - cb.y) <= (ca.r + cb.r) * (ca.r + cb.r)) {
                // Squared centre distance is compared with the squared radius sum, so no square
                // root is taken; circles exactly touching count as a hit. E.g. centres 5 apart
                // with radii 2 and 3: 25 <= 25.
                return true;
            }
            return false;
        }

        //--------------------------------------------------------------------------
        // 矩形と円の当たり判定
        //--------------------------------------------------------------------------
        public static bool HitTest(Rect r, Circle c) {
            // The circle centre is placed in one of nine regions around the rectangle. In a corner
            // region only the distance to that corner matters, in a side region only the
            // coordinate facing that side, and a centre inside always hits. E.g. rect (0,0,10,10)
            // and a circle at (-3,5) with radius 4: left side region, -3 + 4 = 1 >= 0, so a hit.
            if (c.x < r.x) {
                if (c.y < r.y) {
                    // 左上が矩形の左上よりも外側
                    if (CalcDistance(c.x, c.y, r.x, r.y) <= c.r) return true;
                } else if (c.y > r.y + r.height) {
                    // 左下が矩形の左下よりも外側
                    if (CalcDistance(c.x, c.y, r.x, r.y + r.height) <= c.r) return true;
                } else {
                    // 矩形の左側面と円が交差
                    if (c.x + c.r >= r.x) return true;
                }
            } else if (c.x > r.x + r.width) {
                if (c.y < r.y) {
                    // 右上が矩形の右上よりも外側
                    if (CalcDistance(c.x, c.y, r.x + r.width, r.y) <= c.r) return true;
                } else if (c.y > r.y + r.height) {
                    // 右下が矩形の右下よりも外側
                    if (CalcDistance(c.x, c.y, r.x + r.width, r.y + r.height) <= c.r) return true;
                } else {
                    // 矩形の右側面と円が交差
                    if (c.x - c.r <= r.x + r.width) return true;
                }
            } else if (c.y < r.y) {
                // 矩形の上側面と円が交差
                if (c.y + c.r >= r.y) return true;
            } else if (c.y > r.y + r.height) {
                // 矩形の下側面と円が交差
                if (c.y - c.r <= r.y + r.height) return true;
            } else {
                // それ以外(内側)
                return true;
            }
            // Reached when the region test above found the circle too far away.
            return false;
        }
        //--------------------------------------------------------------------------
        // OBB 2D当たり判定
        //--------------------------------------------------------------------------
        public bool HitTest(BoundingBox boxA, BoundingBox boxB) {
            // Separating-axis test over four candidate axes, two half-axes from each box. A gap on
            // any one axis proves the boxes apart, so the method returns false at the first such
            // axis and true only when all four overlap.
            if (!CheckObbLine(boxA, boxB, boxB.GetVX())) return false;
            if (!CheckObbLine(boxA, boxB, boxB.GetVY())) return false;
            if (!CheckObbLine(boxA, boxB, boxA.GetVX())) return false;
            if (!CheckObbLine(boxA, boxB, boxA.GetVY())) return false;
            return true;
        }

        //--------------------------------------------------------------------------
        // OBB 2D当たり判定に使用するベクトル計算
        //--------------------------------------------------------------------------
        private bool CheckObbLine(BoundingBox boxA, BoundingBox boxB, Vector v) {
            // Normalising makes each dot product a length along the axis; it changes v in place,
            // which touches no box because GetVX and GetVY build new vectors.
            v.Normalize();
            // Offset between the centres and the half-axes, each projected onto the axis as a
            // length, so axes and half-axes pointing any way compare alike.
            Vector boxsv = new Vector(boxB.position.x - boxA.position.x, boxB.position.y - boxA.position.y, 0);
            float boxa = Mathf.Abs(Vector.DotProduct(boxsv, v));
            float boxx = Mathf.Abs(Vector.DotProduct(boxA.GetVX(), v)) + Mathf.Abs(Vector.DotProduct(boxA.GetVY(), v));
            float boxy = Mathf.Abs(Vector.DotProduct(boxB.GetVX(), v)) + Mathf.Abs(Vector.DotProduct(boxB.GetVY(), v));
            // Strict less-than treats boxes just touching along this axis as separated. E.g.
            // centres 10 apart along the axis with projected half-extents 4 and 6: 10 < 10 is
            // false, so no overlap.
            if (boxa < (boxx + boxy)) return true;
            return false;
        }

        /// <summary>
        /// Each channel keeps only its low 8 bits and is multiplied by about 1/255, so 255 maps to
        /// 1.0, 128 to about 0.502, and 256 wraps to 0; alpha defaults to opaque.
        /// </summary>
        public static Color ToColor(int r, int g, int b, int a = 255) {
            float rf = (float)((r & 0xFF) * 0.00392156862745);
            float gf = (float)((g & 0xFF) * 0.00392156862745);
            float bf = (float)((b & 0xFF) * 0.00392156862745);
            float af = (float)((a & 0xFF) * 0.00392156862745);
            return new Color(rf, gf, bf, af);
        }

        //--------------------------------------------------------------------------
        // テキスト設定を取得
        //--------------------------------------------------------------------------
        public static string GetText(string textName, int lineNo) {
            // Reads from the PrefabDatabase singleton; returns null when no text has that name,
            // otherwise the lineNo-th entry of its textLines.
            PrefabDatabase database = PrefabDatabase.GetInstance();
            PrefabDatabase.TextInfo info = null;
            if (database.ExistsText(textName)) {
                info = database.GetTextInfo(textName);
                return info.textLines[lineNo];
            }
            return null;
        }

        //--------------------------------------------------------------------------
        // 文字列中の特定の文字を変換する
        //--------------------------------------------------------------------------
        public static string ReplaceString(string text, char oldChar, string newString) {
            // Builds a new string char by char, so every occurrence is replaced and newString may
            // be longer, shorter or empty; e.g. ("a-b", '-', "--") gives "a--b". Empty text
            // returns an empty string.
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < text.Length; i++) {
                if (text[i] == oldChar) {
                    builder.Append(newString);
                } else {
                    builder.Append(text[i]);
                }
            }
            return builder.ToString();
        }

        //--------------------------------------------------------------------------
        // オペレーティングシステムエニュメレーション
        //--------------------------------------------------------------------------
        public enum OperationSystem {
            Unknown,            // 不明
            Windows,            // Windows
            Mac,                // Mac
            Android,            // Android
            iOS                 // iOS
        }
        private static OperationSystem f_operationSystem = OperationSystem.Unknown;
        public static OperationSystem GetOperationSystem() {
            // Detection runs once and is cached. Tests run in the order Windows, Mac, Android,
            // iPhone on the SystemInfo.operatingSystem text; if none matches, the value stays
            // Unknown and the check repeats on every call.
            if (f_operationSystem == OperationSystem.Unknown) {
                if (SystemInfo.operatingSystem.Contains("Windows")) {
                    f_operationSystem = OperationSystem.Windows;
                } else if (SystemInfo.operatingSystem.Contains("Mac")) {
                    f_operationSystem = OperationSystem.Mac;
                } else if (SystemInfo.operatingSystem.Contains("Android")) {
                    f_operationSystem = OperationSystem.Android;
                } else if (SystemInfo.operatingSystem.Contains("iPhone")) {
                    f_operationSystem = OperationSystem.iOS;
                }
            }
            return f_operationSystem;
        }

        public static SystemLanguage GetSystemLanguage() {
            return Application.systemLanguage;
        }

        public static bool IsSystemLanguageJapanese() {
            return (GetSystemLanguage () == SystemLanguage.Japanese ? true : false );
        }

        public static bool IsInternetConnecting() {
            // Any reachability other than NotReachable, carrier or local network, counts as
            // connected.
            return (Application.internetReachability == NetworkReachability.NotReachable ? false : true);
        }
    
        //--------------------------------------------------------------------------
        // メインビューカメラを取得
        //--------------------------------------------------------------------------
        public static Camera GetMainCamera() {
            return GetCamera("MainCamera");
        }

        //--------------------------------------------------------------------------
        // ビューカメラを取得
        //--------------------------------------------------------------------------
        public static Camera GetCamera(string name) {
            // GameObject.Find matches only active objects by name; null comes back when no object
            // is found or when it has no Camera component.
            GameObject viewObject = GameObject.Find(name);
            if (viewObject != null) {
                Camera viewCamera = viewObject.GetComponent<Camera>();
                return viewCamera;
            }
            return null;
        }

        //--------------------------------------------------------------------------
        // ビューカメラ追加
        //--------------------------------------------------------------------------
        public static GameCamera AddCamera(string name) {
            // A null name returns null before anything is created. Otherwise a new GameObject gets
            // a GameCamera added by type name, destroyed entries are purged, and the camera is
            // registered so RemoveCameraByName and RemoveAllCamera can reach it.
            if (name == null) return null;
            GameObject viewObject = new GameObject(name);
            if (viewObject != null) {
                GameCamera viewCamera = viewObject.AddComponent("GameCamera") as GameCamera;
                if (viewCamera != null) {
                    // 不正なカメラをリスト内から削除
                    f_cameras.RemoveAll(delegate(GameCamera e){
                        return (e == null);
                    });
                    // カメラをリスト内に追加
                    f_cameras.Add(viewCamera);
                    return viewCamera;
                }
            }
            return null;
        }

        //--------------------------------------------------------------------------
        // ビューカメラ削除
        //--------------------------------------------------------------------------
        public static void RemoveCameraByName(string name) {
            // 不正なカメラを削除
            f_cameras.RemoveAll(delegate(GameCamera e){
                return (e == null);
            });
            // 指定名のカメラを削除
            foreach (GameCamera viewCamera in f_cameras) {
                // Every camera with a matching name is exited, not only the first; the entries
                // stay in f_cameras after Exit.
                if (viewCamera.GetName() == name) {
                    viewCamera.Exit();
                }
            }
        }

        //--------------------------------------------------------------------------
        // 全ビューカメラ削除
        //--------------------------------------------------------------------------
        public static void RemoveAllCamera() {
            f_cameras.RemoveAll(delegate(GameCamera e){
                return (e == null);
            });
            // Null entries were dropped above, so Exit runs only on live cameras; the list is
            // cleared afterwards, so removed cameras are no longer tracked.
            foreach (GameCamera viewCamera in f_cameras) {
                viewCamera.Exit();
            }
            f_cameras.Clear();
        }
    
        //--------------------------------------------------------------------------
        // バイト列数値変換
        //--------------------------------------------------------------------------
        public static int GetByteToInt(byte[] data, int index, int max) {
            // Copies max bytes from index into a new array, so index + max must not pass
            // data.Length or the copy throws. BitConverter reads the first four bytes in the
            // machine's byte order, so max must be at least 4; e.g. {1,0,0,0} gives 1 on a
            // little-endian machine.
            byte[] newData = new byte[max];
            for (int i = 0; i < newData.Length; i++) {
                newData[i] = data[index + i];
            }
            return BitConverter.ToInt32(newData, 0);
        }

        //--------------------------------------------------------------------------
        // バイト列文字列変換
        //--------------------------------------------------------------------------
        public static string GetByteToString(byte[] data, int index, int max) {
            byte[] newData = new byte[max];
            for (int i = 0; i < newData.Length; i++) {
                newData[i] = data[index + i];
            }
            // Decodes exactly max bytes as UTF-8; a multi-byte character cut at either end of the
            // slice decodes to a replacement character.
            return Encoding.UTF8.GetString(newData);
        }

        //--------------------------------------------------------------------------
        // バイト列バイト列変換
        //--------------------------------------------------------------------------
        public static byte[] GetByteToByte(byte[] data, int index, int max) {
            // Plain slice copy with the same bounds rule as GetByteToInt; the result is a new
            // array separate from data.
            byte[] newData = new byte[max];
            for (int i = 0; i < newData.Length; i++) {
                newData[i] = data[index + i];
            }
            return newData;
        }

        //--------------------------------------------------------------------------
        // UNIX時間の取得
        //--------------------------------------------------------------------------
        public static int GetUnixTime(long ticks = -1) {
            // A value of -1 means now. new DateTime(1970,1,1) has unspecified kind, which
            // ToLocalTime treats as UTC, so the epoch is expressed in local time like DateTime.Now
            // and the zone offset cancels; a supplied ticks value must also be local. Ticks are
            // 100 ns, so dividing by 10,000,000 gives whole seconds, truncated toward zero.
            if (ticks == -1) ticks = System.DateTime.Now.Ticks;
            DateTime UnixEpoch = new System.DateTime(1970, 1, 1).ToLocalTime();
            return (int)((ticks - UnixEpoch.Ticks) / 10000000L);
        }

        //--------------------------------------------------------------------------
        // UNIX時間から時間情報を取得
        //--------------------------------------------------------------------------
        public static DateTime UnixTimeToDateTime(int unixTime) {
            DateTime UnixEpoch = new System.DateTime(1970, 1, 1).ToLocalTime();
            // Inverse of GetUnixTime: the result is local time, e.g. 0 gives the epoch in the
            // local zone and 3600 one hour later.
            return UnixEpoch.AddSeconds(unixTime);
        }

        //--------------------------------------------------------------------------
        // 現在の時間を文字列で取得
        //--------------------------------------------------------------------------
        public static string NowTimeToString(string format = "yyyy/MM/dd hh:mm:ss") {
            // In .NET format strings hh is the 12-hour field, so 13:05 prints as 01:05 with this
            // default.
            return DateTime.Now.ToString(format);
        }

        //--------------------------------------------------------------------------
        // 指定時間を文字列で取得
        //--------------------------------------------------------------------------
        public static DateTime StringToTime(string timeString) {
            // DateTime.Parse uses the current culture and throws FormatException on text it cannot
            // read.
            return DateTime.Parse(timeString);
        }

        //--------------------------------------------------------------------------
        // 指定時間の差を取得
        //--------------------------------------------------------------------------
        public static TimeSpan GetDiffDateTime(DateTime dayTimeA, DateTime dayTimeB) {
            // 日時Aと日時Bの差を計算
            return (dayTimeA - dayTimeB);
        }

    //--------------------------------------------------------------------------
    // Sinを使った数値の算出
    //--------------------------------------------------------------------------
    public static float Sin(float value) {
        // Takes degrees, not radians, as Cos below does too; e.g. Sin(90) is 1 and Cos(180) is -1.
        return Mathf.Sin(value * Mathf.PI / 180.0f);
    }

    //--------------------------------------------------------------------------
    // Cosを使った数値の算出
    //--------------------------------------------------------------------------
    public static float Cos(float value) {
        return Mathf.Cos(value * Mathf.PI / 180.0f);
    }

    //--------------------------------------------------------------------------
    // Sqrtを使った数値の算出
    //--------------------------------------------------------------------------
    public static float Sqrt(float value) {
        return Mathf.Sqrt(value);
    }

    //--------------------------------------------------------------------------
    // Absを使った数値の算出
    //--------------------------------------------------------------------------
    public static float Abs(float value) {
        return Mathf.Abs(value);
    }

    //--------------------------------------------------------------------------
    // 指定範囲の値に制限する(正数)
    //--------------------------------------------------------------------------
    public static int Clamp(int value, int min, int max) {
        // Bounds are inclusive and max is applied before min, so min wins if min > max; e.g.
        // Clamp(15, 0, 10) is 10 and Clamp(15, 20, 10) is 20.
        if (value >= max) value = max;
        if (value <= min) value = min;
        return value;
    }
    public static long Clamp(long value, long min, long max) {
        if (value >= max) value = max;
        if (value <= min) value = min;
        return value;
    }
    public static float Clamp(float value, float min, float max) {
        if (value >= max) value = max;
        if (value <= min) value = min;
        return value;
    }

    //--------------------------------------------------------------------------
    // 指定範囲の値に制限する(ループ付き)
    //--------------------------------------------------------------------------
    public static int ClampAndLoop(int param, int min, int max) {
        // Out-of-range values jump to the opposite bound instead of wrapping by the overshoot:
        // (-1, 0, 9) gives 9, (12, 0, 9) gives 0, and (-5, 0, 9) also gives 9.
        if (param < min) {
            param = max;
        } else if (param > max) {
            param = min;
        }
        return param;
    }
    public static long ClampAndLoop(long param, long min, long max) {
        if (param < min) {
            param = max;
        } else if (param > max) {
            param = min;
        }
        return param;
    }
    public static float ClampAndLoop(float param, float min, float max) {
        if (param < min) {
            param = max;
        } else if (param > max) {
            param = min;
        }
        return param;
    }

    //--------------------------------------------------------------------------
    // 数値の桁を取得
    //--------------------------------------------------------------------------
    public static int GetDigitNumber(int value) {
        // The sign is dropped, then value is divided by 10 until it reaches 0; the first pass
        // always divides, so 0 counts as one digit. E.g. 345 becomes 34, 3, 0, then i is 3 and 3
        // is returned.
        if (value < 0) value = value * -1;
        for (int i = 0; i < 999999999; i++) {
            if (i != 0 && value <= 0) {
                return i;
            } else {
                value = value / 10;
            }
        }
        return 0;
    }

    //--------------------------------------------------------------------------
    // 数値の桁を取得
    //--------------------------------------------------------------------------
    public static int GetDigitNumber(long value) {
        // Same counting as the int version, for long values.
        if (value < 0) value = value * -1;
        for (int i = 0; i < 999999999; i++) {
            if (i != 0 && value <= 0) {
                return i;
            } else {
                value = value / 10;
            }
        }
        return 0;
    }

    //--------------------------------------------------------------------------
    // UnityのFogで霧が設定されているか調べます 
    //--------------------------------------------------------------------------
    public static bool IsRenderFog() {
        return RenderSettings.fog;
    }

    //--------------------------------------------------------------------------
    // UnityのFogで霧の生成を有効にします 
    //--------------------------------------------------------------------------
    public static void EnableRenderFog() {
        // RenderSettings.fog is a global render setting of the active scene, not a per-camera one.
        RenderSettings.fog = true;
    }
	
	//--------------------------------------------------------------------------
	// UnityのFogで霧の生成を無効にします 
	//--------------------------------------------------------------------------
	public static void DisableRenderFog() {
        RenderSettings.fog = false;
    }

    //--------------------------------------------------------------------------
    // ジャイロセンサー(加速度センサー)が有効か調べる
    //--------------------------------------------------------------------------
    public static bool IsSupportsGyroSensor() {
        return SystemInfo.supportsGyroscope;
    }

    //--------------------------------------------------------------------------
    // ジャイロセンサー(加速度センサー)を有効にします
    //--------------------------------------------------------------------------
    public static void EnableGyroSensor() {
        Input.gyro.enabled = true;
        // Resetting the filter state here makes the next GetAcceleration start smoothing from
        // zero.
        f_acceleration = Vector3.zero;
    }
	
	//--------------------------------------------------------------------------
	// ジャイロセンサー(加速度センサー)を無効にします
	//--------------------------------------------------------------------------
	public static void DisableGyroSensor() {
        Input.gyro.enabled = false;
        f_acceleration = Vector3.zero;
    }
	
	//--------------------------------------------------------------------------
	// 加速度センサーから値を取得して、ローパスフィルタリングを行った値を取得
	//--------------------------------------------------------------------------
	public static Vector3 GetAcceleration(float kFilteringFactor = 0.1f) {
        // The reading is remapped with x = -y and y = x, the same quarter turn the OnGyro helpers
        // apply. Each axis then keeps kFilteringFactor of the new value and the rest of the stored
        // one. E.g. factor 0.1 and a steady reading of 1 from zero state give 0.1, 0.19, 0.271.
        // Smoothing is per call, so its strength depends on how often this is called.
        Vector3 accelerationSnap = Vector3.zero;
        accelerationSnap.x = -(Input.acceleration.y);
        accelerationSnap.y = Input.acceleration.x;
        accelerationSnap.z = Input.acceleration.z;

        // ローパスフィルタ:低い周波数を通し、高い周波数をカットする
        f_acceleration.x = accelerationSnap.x * kFilteringFactor + f_acceleration.x * (1.0f - kFilteringFactor);
        f_acceleration.y = accelerationSnap.y * kFilteringFactor + f_acceleration.y * (1.0f - kFilteringFactor);
        f_acceleration.z = accelerationSnap.z * kFilteringFactor + f_acceleration.z * (1.0f - kFilteringFactor);
        return f_acceleration;
    }
	
	//--------------------------------------------------------------------------
	// 加速度センサー(UserAcceleration)から値を取得 (横向き座標に調整)
	//--------------------------------------------------------------------------
	public static Vector3 GetUserAccelerationOnGyro() {
        Vector3 acc = Vector3.zero;
        // Rotates x and y by a quarter turn: with cos(pi/2) near 0 and sin(pi/2) equal to 1, acc.x
        // is about -y and acc.y about x. In float, cos(pi/2) is a tiny non-zero value, not exactly
        // 0.
        acc.x = (Input.gyro.userAcceleration.x * Mathf.Cos(Mathf.PI / 2)) - (Input.gyro.userAcceleration.y * Mathf.Sin(Mathf.PI / 2));
        acc.y = (Input.gyro.userAcceleration.x * Mathf.Sin(Mathf.PI / 2)) + (Input.gyro.userAcceleration.y * Mathf.Cos(Mathf.PI / 2));
        acc.z = Input.gyro.userAcceleration.z;
        return acc;
    }

    //--------------------------------------------------------------------------
    // レートセンサー(RotationRate)から値を取得 (横向き座標に調整)
    //--------------------------------------------------------------------------
    public static Vector3 GetRotationRateOnGyro() {
        Vector3 rot = Vector3.zero;
        // Same quarter turn as GetUserAccelerationOnGyro, applied to the rotation rate.
        rot.x = (Input.gyro.rotationRate.x * Mathf.Cos(Mathf.PI / 2)) - (Input.gyro.rotationRate.y * Mathf.Sin(Mathf.PI / 2));
        rot.y = (Input.gyro.rotationRate.x * Mathf.Sin(Mathf.PI / 2)) + (Input.gyro.rotationRate.y * Mathf.Cos(Mathf.PI / 2));
        rot.z = Input.gyro.rotationRate.z;
        return rot;
    }

    //--------------------------------------------------------------------------
    // 重力加速度センサー(Gravity)から値を取得 (横向き座標に調整)
    //--------------------------------------------------------------------------
    public static Vector3 GetGravityOnGyro() {
        Vector3 rot = Vector3.zero;
        // Components are copied unchanged, without the quarter turn the other OnGyro readers
        // apply.
        rot.x = Input.gyro.gravity.x;
        rot.y = Input.gyro.gravity.y;
        rot.z = Input.gyro.gravity.z;
        return rot;
    }

    //--------------------------------------------------------------------------
    // 加速度センサー(Attitude)から値を取得
    //--------------------------------------------------------------------------
    public static Quaternion GetAttitudeOnGyro() {
        return Input.gyro.attitude;
    }
	
	//--------------------------------------------------------------------------
	// 文字列から指定したバイト数までの文字列を取得
	//--------------------------------------------------------------------------
	public static string GetByteSubstring(string str, int len, string addChar) {
        string result = string.Empty; // 出力用
        string tmp    = string.Empty; // 一時記憶用
        int start     = 0;
        int max       = len;
        if (max <  0) max = 0;
        // When the whole string exceeds len bytes, one byte is kept back for the suffix. E.g.
        // "abcdef" with len 4: max becomes 3, giving "abc" plus addChar; "ab" with len 4 fits and
        // is returned whole.
        if (GetByteCount(str) > max) max--;
        // 文字数分ループ
        for (int i = 0; i < str.Length; i++) {
            if (i >= start) {
                // 1文字切り出し
                string c = str.Substring(i, 1);
                // 文字列が指定のバイト数以下なら
                if (GetByteCount(tmp + result + c) <= max || max == 0) {
                    // 1文字追加
                    result += c;
                } else {
                    // 指定のバイト数を超えたらループ終了
                    break;
                }
            }
        }
        // 抽出された文字列をもとの文字列の長さと比較
        if (max != len) {
            // max differs from len only after that reservation or when len was negative, so
            // addChar is added exactly in those cases.
            result += addChar;
        }
        return result;
    }

    //--------------------------------------------------------------------------
    // 文字列からバイト数を取得
    //--------------------------------------------------------------------------
    public static int GetByteCount(string str) {
        int n = 0;
        string ha  = " ".Substring(0, 1);
        string zen = "　".Substring(0, 1);
        // Works per UTF-16 code unit. ASCII through '~' (control characters included) and
        // half-width katakana U+FF61 to U+FF9F count 1, and everything else counts 2, so a
        // surrogate pair counts 4. E.g. "aあ" gives 3.
        for (int i = 0; i < str.Length; i++) {
            string c = str.Substring(i, 1);
            int ch = c[0];
            if (ch <= 126) {
                // 半角
                n++;
            } else if (65377 <= ch && ch <= 65439) {
                // 半角カタカナ
                n++;
            } else if (65536 <= ch) {
                // 全角
                n = n + 2;
            } else {
                // 全角
                n = n + 2;
            }
        }
        return n;
    }

        //--------------------------------------------------------------------------
        // 右揃えに表示する言語か判定（アラビア語など）
        //--------------------------------------------------------------------------
        private static bool IsRightWrite(char ch) {
        // Tests one UTF-16 char against the Arabic blocks (with supplement and presentation
        // forms), the Hebrew blocks (with presentation forms) and the Syriac block; characters
        // outside the Basic Multilingual Plane cannot match.
        int i = (int)ch;
        if ((i >= 0x600  && i <= 0x6FF ) ||            /* アラビア文字 */
            (i >= 0x750  && i <= 0x77F ) ||            /* アラビア文字補足 */
            (i >= 0xFB50 && i <= 0xFDFF) ||            /* アラビア文字 */
            (i >= 0xFE70 && i <= 0xFEFF)) {            /* アラビア文字 */
            return true;
        }
        if ((i >= 0x590  && i <= 0x5FF ) ||            /* ヘブライ文字 */
            (i >= 0xFB1D && i <= 0xFB40)) {            /* ヘブライ文字 */
            return true;
        }
        if (i >= 0x700 && i <= 0x74F) {                /* シリア文字 */
            return true;
        }
        return false;
    }

        //--------------------------------------------------------------------------
        // URLを開く
        //--------------------------------------------------------------------------
        public static void BrowseURL(string url) {
        // Application.OpenURL hands the address to the platform to open.
        Application.OpenURL(url);
    }

}
