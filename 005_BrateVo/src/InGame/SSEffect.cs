/*
 * Plays named one-shot effects at a position or at a character's current position, or hands effect
 * objects to callers. Each routine goes through PlayOnce, which creates an SSEffectObject, plays
 * its default animation, waits on it and disposes it. The Get… methods return the object without
 * playing it, so the caller plays, moves and disposes it. GetEffectGameObject gives a bare
 * GameObject carrying a Script_SpriteStudio_Root, for callers that manage it directly.
 */
using System.Collections;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// The dungeon's one-shot SpriteStudio effects, each at a place or on a character: the
    /// routines play the effect and remove it when it ends, the Get… ones hand it to the caller.
    /// Over the SpriteStudio stand-in every effect finishes at once.
    /// </summary>
    public static class SSEffect
    {
        /// <summary>
        /// As an iterator, the effect is created only when the caller first advances it; the using
        /// block destroys it once WaitAnimation has ended.
        /// </summary>
        static IEnumerator PlayOnce(string name, Vector3 position)
        {
            using (var effect = new SSEffectObject(name, position))
            {
                effect.Play();
                yield return effect.WaitAnimation();
            }
        }

        static IEnumerator PlayOnce(string name, CharacterBase target)
        {
            // The target's position is read when this is called, so the effect stays where the
            // target was then and does not follow later moves.
            return PlayOnce(name, target.ActualPosition);
        }

        public static IEnumerator Blast(Loc loc, MainSystem sys) { return PlayOnce("effect_blast", loc.ToPosition()); }
        public static IEnumerator Smoke(Loc loc) { return Smoke(loc.ToPosition()); }
        public static IEnumerator Smoke(Vector3 position) { return PlayOnce("effect_smoke", position); }
        public static IEnumerator HitMagic(Vector3 position) { return PlayOnce("effect_hit_magic", position); }
        public static IEnumerator HitPotion(Vector3 position) { return PlayOnce("effect_hit_potion", position); }
        public static IEnumerator Lightning(Vector3 position) { return PlayOnce("effect_lightning", position); }
        public static IEnumerator Lightning2(Vector3 position) { return PlayOnce("effect_lightning2", position); }
        public static IEnumerator MaouSlash(Vector3 position) { return PlayOnce("effect_maou_slash", position); }

        /// <summary>
        /// Keeps x and y from position but takes z from the separate argument, so the caller sets
        /// the charge's depth.
        /// </summary>
        public static IEnumerator MaoubeamCharge(Vector3 position, float z)
        {
            return PlayOnce("effect_maoubeam_charge", new Vector3(position.x, position.y, z));
        }

        public static IEnumerator Blindness(CharacterBase target) { return PlayOnce("effect_blindness", target); }
        public static IEnumerator Confusion(CharacterBase target) { return PlayOnce("effect_confusion", target); }
        public static IEnumerator Curse(CharacterBase target) { return PlayOnce("effect_curse", target); }
        public static IEnumerator Invincible(CharacterBase target) { return PlayOnce("effect_invincible", target); }
        public static IEnumerator Lower(CharacterBase target) { return PlayOnce("effect_lower", target); }
        public static IEnumerator Rise(CharacterBase target) { return PlayOnce("effect_rise", target); }
        public static IEnumerator PersistentPoison(CharacterBase target) { return PlayOnce("effect_poison", target); }
        public static IEnumerator Seal(CharacterBase target) { return PlayOnce("effect_seal", target); }
        public static IEnumerator TimeBomb(CharacterBase target) { return PlayOnce("effect_timebomb", target); }

        /// <summary>
        /// These create the effect at once without playing it; the caller must play it and Dispose
        /// it, or the GameObject stays in the scene.
        /// </summary>
        public static SSEffectObject GetCurse(Player player) { return new SSEffectObject("effect_curse", player.ActualPosition); }
        public static SSEffectObject GetFire(CharacterBase target) { return new SSEffectObject("effect_fire", target.ActualPosition); }
        public static SSEffectObject GetIce(CharacterBase target) { return new SSEffectObject("effect_ice", target.ActualPosition); }
        public static SSEffectObject GetExchange(Vector3 position) { return new SSEffectObject("effect_exchange", position); }
        public static SSEffectObject GetReplacement(Vector3 position) { return new SSEffectObject("effect_replacement", position); }
        public static SSEffectObject GetRemover(Vector3 position) { return new SSEffectObject("effect_remover", position); }
        public static SSEffectObject GetGravityBall(Vector3 position) { return new SSEffectObject("effect_gravityball", position); }

        /// <summary>
        /// A named effect object that the caller moves and destroys itself.
        /// </summary>
        public static GameObject GetEffectGameObject(string name, Vector3 position)
        {
            // Unlike the Get… effects this returns the bare GameObject, which the caller destroys
            // with Object.Destroy.
            var gameObject = new GameObject(name);
            gameObject.transform.position = position;
            gameObject.AddComponent<Script_SpriteStudio_Root>();
            return gameObject;
        }

        public static GameObject GetFireGameObject(Vector3 position)
        {
            // A GameObject named "fireball" at the given position, made the same way.
            return GetEffectGameObject("fireball", position);
        }
    }
}
