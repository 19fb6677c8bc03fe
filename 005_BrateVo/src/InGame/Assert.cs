/*
 * Static assertion calls used across the game code, such as the arrow trap's target check. Every
 * method shown has an empty body, so each call returns without examining or reporting on its
 * arguments.
 */
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// ゲーム内部に使用するアサート
    /// </summary>
    public static class Assert
    {
        public static void IsTrue(bool b)
        {
        }

        public static void IsFalse(bool b)
        {
        }

        public static void IsNull(object obj)
        {
        }

        public static void IsNotNull(object obj)
        {
        }

        public static void IsNotNull(object obj , string format , params object[] args)
        {
        }

        public static void Fail()
        {
        }

        public static void Fail(string format , params object[] args)
        {
        }
    }
}
