/*
 * Holds the object pools for plates, boosts, coins, trampolines, decorations and wheel particles,
 * and applies Clear, Pause or Resume to them as a group. Character reads plate and trampoline
 * elements through these pools and creates streak pieces from characterDecoration3. All three
 * methods visit the same twelve of the thirteen pools; currency is not part of any of them, so its
 * elements stay as they are.
 */
using DG.Tweening;
using Telretor;
using Telretor.Application.Entities;
using UnityEngine;

namespace Telretor.Application
{
    /// <summary>
    /// Элементы
    /// </summary>
    public class Elements : MonoBehaviour
    {

        [Header("Elements references")]

        public Pool decoration1;

        public Pool decoration2;

        public Pool decoration3;

        public Pool decoration4;

        public Pool plate;

        public Pool boost;

        public Pool coin;

        public Pool trampoline;

        public Pool characterDecoration1;

        public Pool characterDecoration2;

        public Pool characterDecoration3;

        public Pool currency;

        public Pool wheelParticle;

        /// <summary>
        /// Очистить
        /// </summary>
        public virtual void Clear()
        {
            decoration1.Clear();
            decoration2.Clear();
            decoration3.Clear();
            decoration4.Clear();
            plate.Clear();
            boost.Clear();
            coin.Clear();
            trampoline.Clear();
            characterDecoration1.Clear();
            characterDecoration2.Clear();
            characterDecoration3.Clear();
            wheelParticle.Clear();
        }

        /// <summary>
        /// Пауза
        /// </summary>
        public virtual void Pause()
        {
            decoration1.Pause();
            decoration2.Pause();
            decoration3.Pause();
            decoration4.Pause();
            plate.Pause();
            boost.Pause();
            coin.Pause();
            trampoline.Pause();
            characterDecoration1.Pause();
            characterDecoration2.Pause();
            characterDecoration3.Pause();
            wheelParticle.Pause();
        }

        /// <summary>
        /// Продолжение
        /// </summary>
        public virtual void Resume() { 
            // Resume mirrors Pause pool for pool, so a pool added to one list needs adding to the
            // other and to Clear.
            decoration1.Resume();
            decoration2.Resume();
            decoration3.Resume();
            decoration4.Resume();
            plate.Resume();
            boost.Resume();
            coin.Resume();
            trampoline.Resume();
            characterDecoration1.Resume();
            characterDecoration2.Resume();
            characterDecoration3.Resume();
            wheelParticle.Resume();
        }
    }
}
