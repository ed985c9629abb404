/*
 * Declares two plain data structs nested in the partial language class: a pair of strings o and n,
 * and a translation entry with an int _i and one string field per language code.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public partial class language : MonoBehaviour
{
    //Structure for the langage traductionss
    public struct byebye
    {
        public string o;
        public string n;
    }
    public struct langitem
    {
        public int _i;
        public string fr;
        public string en;
        public string cn;
        public string sp;
        public string cl;
        public string cr;
        public string pt;
        public string it;
        public string ru;
        public string jp;


    }
   
}
