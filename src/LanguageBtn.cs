/*
 * Marks a button object with the language that pressing it stores.
 */
using UnityEngine;

public class LanguageBtn : MonoBehaviour
{
    public LANGUAGE language;
}
