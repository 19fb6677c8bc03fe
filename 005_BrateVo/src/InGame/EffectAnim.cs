/*
 * Spawns popup sprites above a character, either one sprite per digit of a number or a single text
 * image, and animates them with a damped bounce before destroying them. The public entry points
 * choose position, colour and z, and PopupDigitsInternal lays the digits out centred on that
 * position using per-digit width factors. The sprites are created as soon as an entry point is
 * called. The returned enumerator only moves and destroys them, so the caller must run it as a
 * coroutine. A critical hit adds a second text sprite, which gets its own coroutine started on the
 * MainSystem passed in.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace InGame
{
    public static class EffectAnim
    {
        #region Popup Digit

        /// <summary>
        /// Critical hits are drawn in red and others in orange, at z 0, and only this overload can
        /// show the critical text.
        /// </summary>
        public static IEnumerator PopupDamageValue(CharacterBase target, int value, bool isCritical, MainSystem sys)
        {
            var z = 0.0f;
            var fontColor = isCritical ? PopupFontColor.Red : PopupFontColor.Orange;
            return PopupDigitsInternal(target.PopupPosition, value, isCritical, fontColor, z, sys);
        }

        /// <summary>
        /// Passes no MainSystem and never critical, so the offset, white and explicit z are the
        /// only differences from the plain damage popup.
        /// </summary>
        public static IEnumerator PopupDamageValue(CharacterBase target, int value, Vector3 offset, float z)
        {
            return PopupDigitsInternal(target.PopupPosition + offset, value, isCritical: false,
                fontColor: PopupFontColor.White, z: z, sys: null);
        }

        public static IEnumerator PopupCureValue(CharacterBase target, int value)
        {
            var z = 0.0f;
            return PopupDigitsInternal(
                target.PopupPosition,
                value,
                isCritical: false,
                PopupFontColor.Green,
                z: z,
                sys: null);
        }

        /// <summary>
        /// Indexed by digit value 0 to 9, each factor shrinks the nominal glyph width for that
        /// digit's slot, so digit 1 (0.68) takes a narrower slot than digit 0 (0.92).
        /// </summary>
        static readonly float[] DigitFontWidthScaleFactors =
            new float[] { 0.92f, 0.68f, 0.9f, 0.9f, 0.9f, 0.9f, 0.9f, 0.86f, 0.92f, 0.9f };

        static float FontScale { get { return 0.4f; } }

        /// <summary>
        /// The assertion limits digit to the table's range, 0 to 9.
        /// </summary>
        static float CalcFontWidth(int digit, float originalFontWidth)
        {
            Assert.IsTrue(0 <= digit && digit < DigitFontWidthScaleFactors.Length);
            return originalFontWidth * DigitFontWidthScaleFactors[digit];
        }

        static float GetPopupOffsetY()
        {
            return Utils.Dot2Size(28);
        }

        static float GetDigitScale()
        {
            return Utils.CalcMapChipScaleFactor() * FontScale;
        }

        /// <summary>
        /// Example with nominal width w and digits 1 and 0: the widths are 0.68w and 0.92w, summing
        /// to 1.6w. The first centre is pos.x + (0.68w - 1.6w) / 2 = pos.x - 0.46w. The next is
        /// 0.8w further, at pos.x + 0.34w, so the group spans pos.x ± 0.8w. The digits array must
        /// be non-empty because digits[0] is read.
        /// </summary>
        static IEnumerator PopupDigitsInternal(Vector3 pos, int value, bool isCritical, PopupFontColor fontColor, float z, MainSystem sys)
        {
            var digitScale = GetDigitScale();
            var originalFontWidth = Utils.CalcActualSize(48) * FontScale;

            var digits = Utils.Digits(value);

            var sumOfFontWidths = digits.Select(d => CalcFontWidth(d, originalFontWidth)).Sum();

            // This is the centre of the first digit: the group's left edge (pos.x minus half the
            // total width) plus half of this digit's width.
            var x = pos.x + (CalcFontWidth(digits[0], originalFontWidth) - sumOfFontWidths) * 0.5f;
            var y = pos.y + GetPopupOffsetY();

            var popupDigits = new GameObject[digits.Length];
            for (int i = 0; i < digits.Length; i++)
            {
                var popupDigit = UnityUtils.Create(BundlePath.GetPopupDigit(digits[i], fontColor));
                popupDigit.transform.position = new Vector3(x, y, z);
                popupDigit.transform.localScale = new Vector3(digitScale, digitScale, 1.0f);
                popupDigits[i] = popupDigit;
                if (i + 1 < digits.Length)
                {
                    // Moving from one digit's centre to the next means adding half of each of the
                    // two widths.
                    x += (CalcFontWidth(digits[i], originalFontWidth) + CalcFontWidth(digits[i + 1], originalFontWidth)) * 0.5f;
                }
            }

            if (isCritical)
            {
                // sys must be non-null here. The critical text sits 17 dots higher, plus the usual
                // popup offset added inside CreateCriticalHitTextImage.
                var offsetY = Utils.Dot2Size(17);
                var criticalText = CreateCriticalHitTextImage(pos + new Vector3(0, offsetY));
                // This coroutine runs independently of the enumerator returned below. It uses the
                // digits' baseline y and the same offset, so the text follows the same bounce
                // curve while staying above the digits.
                sys.StartCoroutine(PopupCritical(y, criticalText, offsetY));
            }

            return PopupInternal(popupDigits, y, null, 0.0f);
        }

        /// <summary>
        /// The text stays hidden for 0.08 seconds, then bounces on its own from initY, so it lands
        /// slightly after the digits.
        /// </summary>
        public static IEnumerator PopupCritical(float initY, GameObject criticalText, float criticalTextOffset)
        {
            criticalText.SetActive(false);
            yield return new WaitForSeconds(0.08f);
            criticalText.SetActive(true);
            yield return PopupInternal(null, initY, criticalText, criticalTextOffset);
        }

        /// <summary>
        /// y is raised by subtracting vy, so the negative starting vy moves the popup upward.
        /// Gravity then adds 1.728 per step: vy goes -8.496, -6.768 and so on, and turns positive
        /// after five steps, after which the popup falls. Every object is set to the same y, and
        /// criticalText is placed criticalTextOffsetY above it.
        /// </summary>
        public static IEnumerator PopupInternal(GameObject[] gameObjects, float initialY, GameObject criticalText, float criticalTextOffsetY)
        {
            var vy = -8.496f;
            var gravity = 1.728f;
            var elapsed = 0.0f;
            var y = initialY;
            int frame = 0;

            while (true)
            {
                // The target step count grows at about 37.9 steps per second (1.25 / 0.033)
                // regardless of frame rate. Only one step runs per frame, though, so at low frame
                // rates the motion runs slower than that.
                var f = (int)((elapsed / 0.033f) * 1.25f);
                if (frame < f)
                {
                    frame++;

                    y -= vy;
                    vy += gravity;
                    if (y <= initialY)
                    {
                        // On landing, the velocity reverses and keeps 45 percent of its size. A
                        // landing speed of 10 becomes -4.5, which gives a smaller hop.
                        vy *= -0.45f;
                        y = initialY;
                    }

                    if (gameObjects != null)
                    {
                        for (int i = 0; i < gameObjects.Length; i++)
                        {
                            var pos = gameObjects[i].transform.position;
                            pos.y = y;
                            gameObjects[i].transform.position = pos;
                        }
                    }
                    if (criticalText != null)
                    {
                        var pos = criticalText.transform.position;
                        pos.y = y + criticalTextOffsetY;
                        criticalText.transform.position = pos;
                    }

                    // The exact float comparison can succeed because y is set to initialY exactly
                    // on landing. The popup ends once a landing leaves less than 3.401 of bounce
                    // speed, after a 0.1 second pause.
                    if (y == initialY && Mathf.Abs(vy) < 3.401f)
                    {
                        yield return new WaitForSeconds(0.1f);

                        if (gameObjects != null)
                        {
                            for (int i = 0; i < gameObjects.Length; i++)
                            {
                                UnityEngine.Object.Destroy(gameObjects[i]); // shared resources を破棄するので Unload は使わない。
                            }
                        }
                        if (criticalText != null)
                        {
                            UnityEngine.Object.Destroy(criticalText); // shared resources を破棄するので Unload は使わない。
                        }
                        break;
                    }
                }
                // Time is accumulated every frame, including frames where no step ran, so a
                // skipped frame is caught up on the next one.
                elapsed += Time.deltaTime;
                yield return null;
            }
        }

        #endregion // Popup Digit

        #region Popup Image

        public static IEnumerator PopupMiss(CharacterBase target)
        {
            return PopupTextImage(target, Vector3.zero, 0.0f, BundlePath.GetPopupMiss());
        }

        public static IEnumerator PopupMiss(CharacterBase target, Vector3 offset, float z)
        {
            return PopupTextImage(target, offset, z, BundlePath.GetPopupMiss());
        }

        public static IEnumerator PopupResist(CharacterBase target)
        {
            return PopupTextImage(target, Vector3.zero, 0.0f, BundlePath.GetPopupResist());
        }

        /// <summary>
        /// The image is created and placed immediately at the popup height plus offset, with its z
        /// overwritten. Only the bounce and destruction wait for the returned coroutine.
        /// </summary>
        public static IEnumerator PopupTextImage(CharacterBase target, Vector3 offset, float z, string textImagePath)
        {
            var digitScale = GetDigitScale();
            var pos = target.PopupPosition + new Vector3(0.0f, GetPopupOffsetY()) + offset;
            pos.z = z;
            var textImage = UnityUtils.Create(textImagePath);
            textImage.transform.position = pos;
            textImage.transform.localScale = new Vector3(digitScale, digitScale, 1.0f);
            return PopupInternal(new[] { textImage }, pos.y, null, 0.0f);
        }

        /// <summary>
        /// The sprite is returned without animation, and the caller must drive and destroy it, as
        /// PopupCritical does.
        /// </summary>
        static GameObject CreateCriticalHitTextImage(Vector3 position)
        {
            var digitScale = GetDigitScale();
            var pos = position + new Vector3(0.0f, GetPopupOffsetY());
            pos.z = 0.0f;
            var textImage = UnityUtils.Create(BundlePath.GetPopupCritical());
            textImage.transform.position = pos;
            textImage.transform.localScale = new Vector3(digitScale, digitScale, 1.0f);
            return textImage;
        }

        #endregion // Popup Image
    }
}
