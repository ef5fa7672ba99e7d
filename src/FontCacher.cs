using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FontCacher : MyMonoBehaviour
{
    public FontCacheData[] fontsToCache;
    #region FontCacheData
    [System.Serializable] public struct FontCacheData
    {
        public Font font;
        public string glyphs;
        public int size;
        public FontStyle style;
    }
    #endregion
    
    public int framesPerIteration;

    /// <summary>
    /// Precaching lets you specify all fonts you know will be used during the level. This means at zero expense you can mass request the glyphs needed for every font. This use to break Unitys font precaching when using multiple glyphs that are the same size but different fonts, but that was made to work again.
    /// </summary>
    public Coroutine StartCache()
    {
        print("caching fonts...");
        // Callers can yield on the returned Coroutine to wait until every font is cached.
        return StartCoroutine(PrecacheRoutine());
    }

    IEnumerator PrecacheRoutine() {
        for(var i = 0; i < fontsToCache.Length; i++) {
            // Fonts are cached one after another, since each font's routine must finish before the
            // next starts.
            yield return StartCoroutine(PrecacheFontGlyphs(fontsToCache[i].font, fontsToCache[i].size, fontsToCache[i].style, fontsToCache[i].glyphs));
        }
        print("done caching");
    }
 
    IEnumerator PrecacheFontGlyphs(Font theFont, int fontSize, FontStyle style, string glyphs) {
        // An empty glyph string makes no requests and takes no frames.
        for(var i = 0; i < glyphs.Length; i++) {
            theFont.RequestCharactersInTexture(glyphs[i].ToString(), fontSize, style);
            // Unity pauses a coroutine for one frame when it yields an int, so one glyph is
            // requested per frame.
            yield return framesPerIteration;
        }
    }
}
