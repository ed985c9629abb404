/*
 * Translates a bare name into C text for code generation, and evaluates it by looking it up in the
 * context. Evaluate throws NameError when the name is undefined.
 */
using UnityEngine;

using PythonSharp.Exceptions;
using PythonSharp.Language;

namespace PythonSharp.Expressions {
   public class NameExpression : IExpression {
        string name;
        private int srcline;
        public void setsrcline (int l){
            srcline = l;
        }
        public int getsrcline (){
            return srcline;
        }
        /// <summary>
        /// Appends C text for this name to ccode. A uno_p name is rewritten into a call prefix
        /// first, and the name field itself is overwritten, so Name and Evaluate afterwards see the
        /// rewritten text.
        /// </summary>
        public void toc(ref string ccode,MonoBehaviour MB,IContext context){
if (name.Length > 5 && name.Substring(0,5) == "uno_p") 
{
	if ( (name[5] == 'a' || (name[5] == 'A')))
	{
		if (name.Length > 6 && (name[6] >= '0') && (name[6] <= '9'))
		{
			int k = 7;
			// For "uno_pA12_getval", k stops after "12", so pin is 12 and w is "_getval".
			for(; k < name.Length && (name[k] >= '0') && (name[k] <= '9') ; k++);
			int pin = 0;
			int.TryParse(name.Substring(6,k-6), out pin);
			string w = name.Substring(k);
			if (w == "_getval")name = "arduino_analogread(_d("+pin.ToString()+")";
		}
	}
	else
	if ((name[5] >= '0') && (name[5] <= '9'))
	{
		int k = 6;
		// For "uno_p13_set", k stops at 7, so pin is 13 and name becomes
		// "arduino_digitalwrite(_d(13),". An unlisted suffix leaves name unchanged.
		for(; k < name.Length && (name[k] >= '0') && (name[k] <= '9') ; k++);
		int pin = 0;
		int.TryParse(name.Substring(5,k-5), out pin);
		string w = name.Substring(k);
		switch (w){
			case "_setmode" : name = "arduino_pinmode(_d("+pin.ToString()+"),";break;
			case "_set" : name = "arduino_digitalwrite(_d("+pin.ToString()+"),";break;
			case "_get" : name = "arduino_digitalread(_d("+pin.ToString()+")";break;
			case "_setval" : name = "arduino_digitalwrite(_d("+pin.ToString()+"),";break;
		}
	}
}
// Nothing is appended for range.
if (name == "range")return;

ccode += name+".d";
}
        public NameExpression(string name) {
            this.name = name;
        }

        public string Name { get { return name; } }

        public object Evaluate(MonoBehaviour MB, IContext context) {
 
            var value = context.GetValue(name);
            if(value != null) {
                return value;
            }

            // A null value is returned only when the name is defined with null.
            if(context.HasValue(name)) {
                return value; // it is null
            }
			// The error is printed only for fr or en, but NameError is thrown either way.
			if (language.newlang == "fr")iseditor.couterr(MB,string.Format("erreur: le nom '{0}' n'est pas défini",name));
			if (language.newlang == "en")iseditor.couterr(MB,string.Format("error: name '{0}' is not defined",name));
            throw new NameError($"name '{name}' is not defined");
        }
    }
}
