/*
 * Blends two keyframe values for animation playback. InterpolateKeyValue turns a frame into a 0–1
 * rate between the two keys. It then either uses the value's own SsInterpolatable logic, or
 * converts both values to float and chooses linear, Hermite or Bezier by curve type. The int
 * overloads truncate the float result.
 */
using UnityEngine;

using System;

public class SsInterpolation {
	public static float Linear(float cur, float start, float end) {
		return start + (end - start) * cur;
	}
	
	public static int Linear(float cur, int istart, int iend) {
		float start = (float)istart;
		float end = (float)iend;
		return (int)(start + (end - start) * cur);
	}
	
	// カーブパラメータにStart={time/value}, End={time/value}を使う.
	public static float Hermite(float fTime, float fStartV, float fEndV, float fSParamV, float fEParamV) {
		float t = fTime;
		float tt = t*t;
		float ttt = tt*t;
		
		// This is the Hermite basis, with each tangent taken as the control value minus its
		// endpoint. At t 0.5 with start 0, end 10, SParam 0 and EParam 10, it gives 0.5*0 + 0.5*10
		// + 0.125*0 - 0.125*0 = 5.
		float fReslt = (2*ttt - 3*tt + 1)*fStartV + (-2*ttt + 3*tt)*fEndV + (ttt - 2*tt + t)*(fSParamV - fStartV) + (ttt - tt)*(fEParamV - fEndV);
		return fReslt;
	}
	
	public static int Hermite(float fTime, int fStartV, int fEndV, float fSParamV, float fEParamV) {
		return (int) Hermite(fTime, (float)fStartV, (float)fEndV, fSParamV, fEParamV);
	}
	
	// カーブパラメータにStart={time/value}, End={time/value}を使う.
	public static float Bezier(float fTime, float fStartT, float fStartV, float fEndT, float fEndV, float fSParamT, float fSParamV, float fEParamT, float fEParamV) {
		float fCBTime = (fEndT - fStartT)*fTime + fStartT;
		float fCTime = fEndV;
		
		float fPTime = 0.5f;
		float fDTime = 0.5f;
		float t, tt, ttt;
		// A bisection finds the curve parameter whose time reaches fCBTime. The step halves before
		// each move, from 0.25 down to 1/512 after eight passes, and the search assumes time grows
		// with the parameter.
		for(int i = 0; i < 8; i++) {
			t = 1.0f - fPTime;
			tt = t*t;
			ttt = tt * t;
			float fCrvTime = (ttt*fStartT + 3*tt*fPTime*(fSParamT + fStartT) + 3*t*fPTime*fPTime*(fEParamT + fEndT) + fPTime*fPTime*fPTime*fEndT);
			fDTime /= 2.0f;
			if (fCrvTime > fCBTime) {
				fPTime = fPTime - fDTime;
			} else {
				fPTime = fPTime + fDTime;
			}
		}
	
		// 値をチェックする
		t = 1.0f - fPTime;
		tt = t*t;
		ttt = tt * t;
		
		// The value curve is evaluated at that same parameter, with the control values offset from
		// the endpoint values in the same way as the times.
		fCTime =   ttt*fStartV + 3*tt*fPTime*(fSParamV + fStartV) + 3*t*fPTime*fPTime*(fEParamV + fEndV) + fPTime*fPTime*fPTime*fEndV;

		return fCTime;
	}

	public static float Interpolate<T>(SsCurveParams curve, float time, T startValue, T endValue, int startTime, int endTime) {
		switch (curve.Type) {
		case SsInterpolationType.Linear: {
			return Linear(time, Convert.ToSingle(startValue), Convert.ToSingle(endValue));
		}
		case SsInterpolationType.Hermite: {
			return Hermite(time, Convert.ToSingle(startValue), Convert.ToSingle(endValue), curve.StartV, curve.EndV);
		}
		case SsInterpolationType.Bezier: {
			return Bezier(time, startTime, Convert.ToSingle(startValue), endTime, Convert.ToSingle(endValue), curve.StartT, curve.StartV, curve.EndT, curve.EndV);
		}
		}
		
		// Any other curve type holds the start value.
		return Convert.ToSingle(startValue);
	}
	
	public static int Interpolate(SsCurveParams curve, float time, int startValue, int endValue, int startTime, int endTime) {
		return (int)(Interpolate(curve, time, (float)startValue, (float)endValue, startTime, endTime));
	}
	
	public static object InterpolateKeyValue(SsKeyFrameInterface prevKey, SsKeyFrameInterface nextKey, int time) {
		if (prevKey.Curve.IsNone) {
			return prevKey.ObjectValue;
		}

		int startFrame	= prevKey.Time;
		int endFrame	= nextKey.Time;
		float rate = 0;
		// Keys at frames 10 and 20 with time 15 give a rate of 0.5. If the next key is not later,
		// the rate stays 0, which avoids a division by zero.
		if (startFrame < endFrame) {
			rate = (float)(time - startFrame) / (float)(endFrame - startFrame);
		}

		if (!(prevKey.ObjectValue is SsInterpolatable)) {
			return Interpolate(prevKey.Curve, rate, prevKey.ObjectValue, nextKey.ObjectValue, startFrame, endFrame);
		} else {
			return ((SsInterpolatable)prevKey.ObjectValue).GetInterpolated(prevKey.Curve, rate,
			                                                               (SsInterpolatable)prevKey.ObjectValue,
			                                                               (SsInterpolatable)nextKey.ObjectValue,
			                                                               startFrame, endFrame);
		}
	}
}
