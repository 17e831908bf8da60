/*
 * Each public effect call creates a named empty object under the tagged parent, starting at zero
 * scale. A SequenceObject on it holds a tween that grows it to full size, holds it, then destroys
 * it through Despawn.
 */
using UnityEngine;
using DG.Tweening;

namespace IXNETEC {
	/// <summary>
	/// Reward effects: an object under the "BuffEffectParent" object that pops up and removes itself.
	/// </summary>
	public static class EffectManager {
		public const string EffectParentTag = "BuffEffectParent";
		public const float EffectSeconds = 1f;

		public static void MassiveCoinEffect() {
			Spawn("MassiveCoinEffect");
		}
		public static void MassiveGemEffect() {
			Spawn("MassiveGemEffect");
		}
		public static void MassiveTokenEffect() {
			Spawn("MassiveTokenEffect");
		}

		public static void Despawn(GameObject effect) {
			Object.Destroy(effect);
		}

		private static void Spawn(string name) {
			GameObject effect = new GameObject(name);
			// A scene object must carry EffectParentTag; without one the lookup returns null and
			// this line throws.
			effect.transform.SetParent(GameObject.FindGameObjectWithTag(EffectParentTag).transform);
			effect.transform.localScale = Vector3.zero;
			SequenceObject sequenceObject = effect.AddComponent<SequenceObject>();
			sequenceObject.Sequence = DOTween.Sequence();
			// With EffectSeconds at 1, the grow takes 0.5 s and the hold 0.5 s, so the object is
			// gone about 1 s after it appears.
			sequenceObject.Sequence.Append(effect.transform.DOScale(Vector3.one, EffectSeconds / 2));
			sequenceObject.Sequence.AppendInterval(EffectSeconds / 2);
			sequenceObject.Sequence.OnComplete(() => Despawn(effect));
			sequenceObject.Sequence.Play();
		}
	}
}
