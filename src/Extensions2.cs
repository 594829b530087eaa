/*
 * Adds Transform helpers for setting local height and searching a hierarchy by name, plus string
 * helpers for comparison-aware substring tests and for turning #-delimited spans into
 * colour-tagged text. The single-result finders recurse depth-first and stop at the first match;
 * the list finders look at direct children only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Extensions2 
{
    // This function is to change transform.position.y only. (changing the hight) 
    //useful for moving maths graphs forward 
    public static void SetLocalPosY (this Transform trans, float y) 
    { 
        Vector3 newPosition = trans.localPosition; 
        newPosition.y = y; 
        trans.localPosition = newPosition; 
    }

    // FINDS ONLY THE FIRST CHILD WITH THIS NAME
    public static Transform FindChildByName(this Transform target, string name)
    {
        // The target itself is tested first, so a transform whose own name matches is returned
        // before any child.
        if (target.name == name)
            return target;
        for (int i = 0; i < target.childCount; ++i)
        {
            // Depth-first: a match deep under child 0 is returned before a direct match at child
            // 1.
            Transform found = FindChildByName(target.GetChild(i), name);
            if(found != null) return found;
        }
        return null;
    }

    public static Transform FindChildStartingWith(this Transform target, string startsWith)
    {
        if (target.name.StartsWith(startsWith))
            return target;
        for (int i = 0; i < target.childCount; ++i)
        {
            Transform found = FindChildStartingWith(target.GetChild(i), startsWith);
            if(found != null) return found;
        }
        return null;
    }

    public static List<Transform> FindChildsStartingWith(this Transform target, string startsWith)
    {
        List<Transform> childs = new List<Transform>();
        // Only direct children are scanned, not grandchildren; an empty list means none matched.
        for (int i = 0; i < target.childCount; ++i)
        {
            Transform child = target.GetChild(i);
            if (child.name.StartsWith(startsWith))
                childs.Add(child);
        }
        return childs;
    }

    public static List<Transform> FindChildsContains(this Transform target, string containsName)
    {
        List<Transform> childs = new List<Transform>();
        for (int i = 0; i < target.childCount; ++i)
        {
            Transform child = target.GetChild(i);

            if (child.name.Contains(containsName))
                childs.Add(child);
        }
        return childs;
    }

    public static bool Contains(this String source, String toCheck, StringComparison comp) 
    { 
        // IndexOf with the given comparison, for example OrdinalIgnoreCase, lets "Hello" match
        // "ELL".
        return source.IndexOf(toCheck, comp) >= 0; 
    }

    // Para formatar os textos para os caracteres #
    public static string ImportantCharactersFormat(this string source, string hl_color = "00c2d4")
    {
        bool highlight = false;

        char[] charArray = source.ToCharArray();
        string formatted = string.Empty;

        // Each # toggles a span: the first emits an opening [colour] tag, the next emits [-], and
        // the # itself is dropped, so "a #b# c" with the default colour gives "a [00c2d4]b[-] c".
        for (int i = 0; i < charArray.Length; i++)
        {
            if (charArray[i] == "#".ToCharArray()[0])
            {
                if (!highlight)
                {
                    highlight = true;
                    formatted += "[" + hl_color + "]";
                }
                else
                {
                    highlight = false;
                    formatted += "[-]";
                }

            }
            else
            {
                formatted += charArray[i];
            }
        }

        return formatted;

    }
}
