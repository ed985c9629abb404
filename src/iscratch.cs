/*
 * Loads block-language category and block definitions from '#'-separated text, then draws
 * programs, palettes and scrollbars through the display helper. init parses categories before
 * blocks, and both fill the static lists _iScs and iSis. iS_render finds the root blocks of a
 * program, and iS_renderblock recurses through value slots, the chain of following blocks and the
 * two inner areas. As it goes it writes positions and sizes back into the _iSi structs and into an
 * _iPi list used for hit-testing. Blocks refer to each other by index into one list, so
 * is_deleteblock renumbers those links when a block is removed, and iS_renderpalette rebuilds the
 * variable blocks when the variables change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using AltSDK2.Runtime.Drawing.Drawing2D;

public class iscratch: MonoBehaviour {

	/// <summary>
	/// Layout constants; VALUEHEIGHT works out to 80*3/4 = 60.
	/// </summary>
	private static class K{
		public const int VOIDVALUEWIDTH = 5;
		public const int HEIGHT = 80;			// All is divided to a grid where is possible to fix blocks form 80 (approx)
		public const int VALUEHEIGHT = HEIGHT*3/4;
		public const uint FILLCOLORBUTTON = 0xFFFFFBF7;
		public const uint PENCOLORBUTTON = 0xFFC0C0C0;
		public const uint PALETTEBACKGROUNDCOLOR = 0xFFFBF7;
		public const uint PALETTELIMITLINECOLOR = 0xFFEBCD;
		public const uint CATHEIGHT = 80; //HEIGHT
		public const uint SCROLLBARCOLOR = 0x80FFFFFF;			// Vertical scrollbar
	}



	public bool python = false;

    /// <summary>
    /// Interpreter asked for per-block debug text while rendering in run mode; when null, no debug
    /// text is shown.
    /// </summary>
    public static interpretor INTER = null;

	public static int curpalette=-1;
	/// <summary>
	/// Categories in file order; a block's cat field is its index here plus one.
	/// </summary>
	public static List<_iSc> _iScs = new List<_iSc>();
	/// <summary>
	/// Palette block definitions from iS_parseblockdef, plus the variable blocks that
	/// iS_renderpalette appends.
	/// </summary>
	public static List<_iSi> iSis = new List<_iSi>();
	/// <summary>
	/// Category the palette preview animation is showing, or -1; previewpalettetime holds the
	/// TickCount of its last step, and iS_render sets it back to -1 once the program has any block.
	/// </summary>
	public static int previewpalette=-1;
	public static int previewpalettetime;
	/// <summary>
	/// Picks black or white text for a fill color. The three low bytes are passed to RGBToHSV
	/// unscaled as red, green and blue, so the value component is the largest byte. At 128 or below
	/// the text is white (0xFFFFFF), otherwise 0. Example: 0x1A8CFF has blue 255, so its text is
	/// black. The top byte plays no part.
	/// </summary>
	public static uint gettextcolorfromfillcolor(uint fillcolor)
	{
		uint textcolor=0;
		
		int b=(int)(fillcolor&0xFF);
		int g=(int)((fillcolor>>8)&0xFF);
		int r=(int)((fillcolor>>16)&0xFF);
		float h,s,bb;
		Color.RGBToHSV(new Color(r,g,b),out h,out s,out bb);
		if(bb<=128)
			textcolor=0xFFFFFF;
		return textcolor;
	}
	/// <summary>
	/// Splits a block name into fields and appends them to iSus. Text outside braces becomes String
	/// fields. A group starting with B adds a Bvalue; V adds a Value with optional [options] and
	/// :initial value; 2 adds a String2 whose :default goes into str. Example: "Mettre {V[a;b]:a} à
	/// {V:0}" gives String "Mettre ", a Value with options "a;b" and initvalue "a", String " à ",
	/// then a Value with initvalue "0". A '{' with no later '}' ends parsing, and the rest of the
	/// name becomes one String field.
	/// </summary>
	public static void iS_parseblockname(string name,ref List<_iSu> iSus)
	{
		int i=0;
		while(true)
		{
			int j;
			int endl=name.IndexOf('{',i);
			if(endl<0)
				break;
			// j marks the group's closing brace, and scanning resumes after it whatever the group
			// held; a letter other than B, V or 2 adds no field.
			if((j=name.IndexOf('}',endl+1))<0)
				break;
			if(endl-i>0)
			{
				_iSu knot= new _iSu();
				knot.type=(int)su.String;
				knot.str="";
				knot.options="";
				knot.initvalue="";
				knot.x=knot.y=knot.width=knot.height=0;
				knot.editx=knot.edity=0;
				knot.editcx=knot.editcy=0;
				for(;i<endl;i++)
					knot.str+=name[i].ToString();
				iSus.Add(knot);
				i++;
			}
			endl++;
			if(name[endl]=='B')
			{
				_iSu knot= new _iSu();
				knot.type=(int)su.Bvalue;
				knot.str="";
				knot.options="";
				knot.initvalue="";
				knot.x=knot.y=knot.width=knot.height=0;
				knot.editx=knot.edity=0;
				knot.editcx=knot.editcy=0;
				iSus.Add(knot);
			}else if(name[endl]=='V')
			{
				_iSu knot= new _iSu();
				knot.type=(int)su.Value;
				knot.str="";
				knot.options="";
				knot.initvalue="";
				knot.x=knot.y=knot.width=knot.height=0;
				knot.editx=knot.edity=0;
				knot.editcx=knot.editcy=0;
				endl++;
				// Options run up to ']', or up to the closing brace if the bracket is never
				// closed.
				if(name[endl]=='[')			// Default types for variables
				{
					endl++;
					string type=name.Substring(endl);
					for(;name[endl]!=']'&&name[endl]!='}';endl++)
						knot.options+=name[endl].ToString();
					if(name[endl]==']')			// No default types
						endl++;
				}
				if(name[endl]==':')			// Default initial value
				{
					endl++;
					for(;name[endl]!='}';endl++)
						knot.initvalue+=name[endl].ToString();
                }
                
				iSus.Add(knot);
			}else if(name[endl]=='2')
			{
				_iSu knot= new _iSu();
				knot.type=(int)su.String2;
				knot.str="";
				knot.options="";
				knot.initvalue="";
				knot.x=knot.y=knot.width=knot.height=0;
				knot.editx=knot.edity=0;
				knot.editcx=knot.editcy=0;
				endl++;
				if(name[endl]==':')			// Default initial value
				{
					endl++;
					for(;name[endl]!='}';endl++)
						knot.str+=name[endl].ToString();
                }

                iSus.Add(knot);
			}
			i=j+1;
		}
		if(i<name.Length)
        {
			_iSu knot= new _iSu();
			knot.type=(int)su.String;
			knot.str=name.Substring(i);
			knot.options="";
			knot.initvalue="";
			knot.x=knot.y=knot.width=knot.height=0;
			knot.editx=knot.edity=0;
			knot.editcx=knot.editcy=0;
			iSus.Add(knot);
		}
	}

	/// <summary>
	/// Filled by iS_renderblock with one entry per drawn non-preview block: index is the block's
	/// position in its list, and area2y/area3y are the inner-area offsets reported by
	/// display.drawblock.
	/// </summary>
	public struct _iPi{		// Used to store blocks pictures to be captured
		public uint index;
		public int x;			// Where the block is on the working area or palette
		public int y;			// -- size
		public int cx;
		public int cy;
		public int area2y;			// -- size
		public int area3y;
		public List<_iSu> iSus;
		};

	/// <summary>
	/// Last highlight index given to iS_renderblock that was not -1.
	/// </summary>
	static int lasthighlight=0;



    /// <summary>
    /// Counts iS_render calls; the first ten are drawn with run forced to 0.
    /// </summary>
    public static int drawruncount=0;
	/// <summary>
	/// Removes block item from iS._iSis while keeping every index link valid. Links to item become
	/// -1, and links above it drop by one to match the shift that RemoveAt causes. Example:
	/// deleting block 2 of five turns after=2 into -1 and after=4 into 3. Each _iSi is a struct, so
	/// the edited copy is written back on each pass. Always returns 0.
	/// </summary>
	public static int is_deleteblock(ref _iS iS, int item)
	{
		uint i;
		for(i=0;i<iS._iSis.Count;i++)
		{
			_iSi s=iS._iSis[(int)i];
			if(s.after==item)
				s.after=-1;
			if(s.after2==item)
				s.after2=-1;
			if(s.after3==item)
				s.after3=-1;
			if(s.before==item)
				s.before=-1;
			if(s.valueof==item)
				s.valueof=-1;
			// Runs after the -1 reset, so a cleared link is never decremented.
			if(s.after>item)
				s.after--;
			if(s.after2>item)
				s.after2--;
			if(s.after3>item)
				s.after3--;
			if(s.before>item)
				s.before--;
			if(s.valueof>item)
				s.valueof--;
			int j;
			for(j=0;j<s.valuesblock.Count;j++)
				if(s.valuesblock[j]!=-1)
				{
					if(s.valuesblock[j]==item)
						s.valuesblock[j]=-1;
					if(s.valuesblock[j]>item)
						s.valuesblock[j]--;
				}
			iS._iSis[(int)i]=s;
		}
		iS._iSis.RemoveAt(item);
        return 0;
    }

    /// <summary>
    /// globalscale, BD and initialmat are kept by beforedraw: BD counts its calls, and initialmat
    /// holds the graphics transform found on the first call.
    /// </summary>
    public static float globalscale = 1.0f;
    public static int BD = 0;
    public static Matrix initialmat;

    /// <summary>
    /// Category and variable count seen at the last variable-block rebuild in iS_renderpalette; a
    /// change in either one triggers another rebuild.
    /// </summary>
    private static int lastcat = -1;
	private static int lastnvars = -1;

    /// <summary>
    /// Clears iSis, then parses block definitions into it, one per \r\n line. The '#' sections are,
    /// in order: type, category id, block id, name, pen color and fill color, with ids and colors
    /// in hex. Returns -4 for fewer than four sections (a blank line included), -3 for an unknown
    /// type, -5 for a category id not in _iScs, -6 for a repeated block id, and 0 otherwise. Blocks
    /// read before an error stay in iSis, and _iScs must already be loaded for the category lookup.
    /// </summary>
    static int iS_parseblockdef(string def)
	{
		_iSi s = new _iSi();
		iSis.Clear();
		int a;
		int st=0;
		do{	// Each line of block definition file
			
			// a becomes the line's length counted from st; it stays negative for the last line,
			// which also ends the do loop.
			a=def.IndexOf("\r\n",st);
			if(a>=st)
				a-=st;

			int endl;
			if(a>=0)
				endl=st+a;
			else		// It is the last line without \r\n ?
				endl=def.Length;
			// i counts sections. The switch sends each section to its own builder, so sb4 gets the
			// block id and sb5 the name despite their numbering; sections past the sixth are
			// dropped.
			uint i=0;
			System.Text.StringBuilder sb0=new System.Text.StringBuilder(32);
			System.Text.StringBuilder sb1=new System.Text.StringBuilder(256);
			System.Text.StringBuilder sb2=new System.Text.StringBuilder(32);
			System.Text.StringBuilder sb3=new System.Text.StringBuilder(32);
			System.Text.StringBuilder sb4=new System.Text.StringBuilder(32);
			System.Text.StringBuilder sb5=new System.Text.StringBuilder(256);
			// Every field is reset for each line because s is reused; fresh lists keep blocks from
			// sharing them once the struct is copied into iSis.
			s.id=0;
			s.name="";
			s.pcolor=0;
			s.fcolor=0;
			s.type=0;
			s.cat=-1;
			s.before=-1;
			s.beforearea=0;
			s.after=-1;
			s.after2=-1;
            s.after3 = -1;
            s.valueof =-1;
			s.posvalueof=-1;
			s.x=0;
			s.y=0;
			s.values=new List<string>();
			s.valuesblock=new List<int>();
			s.valueoflevel=-1;
			s.enclosedlevel=-1;
			s.cx=s.cy=0;
			s.area2x=s.area2y=0;
			s.area3x = s.area3y = 0;
			s.dontdraw=0;
			s.preview=0;
			s.stat=0;
			s.next=0;
			s.time=0;
			s.curtime=0;
			s.pcvalues=new List<double>();
			s.isnum=new List<int>();
			s.pccvalues=new List<int>();
			s.varindex=new List<int>();
			s.obj=null;
			
			while(st<endl){						// Each section of the line
				// A section ends at the next '#', capped at the end of the line.
				int endsection=def.IndexOf('#',st);
				if(endsection>=st)
					endsection-=st;
				if(endsection<0)								// No more sections
					endsection=def.Length;
				else
					endsection+=st;
				if(endsection>endl)							// End of line
					endsection=endl;
                char c;
				for(;st<endsection;st++){						// Each character of the section
                    c =def[st];
					switch(i)
					{
						case 0:
							sb0.Append(c);
							break;
						case 1:
							sb1.Append(c);
							break;
						case 2:
							sb4.Append(c);
							break;
						case 3:
							sb5.Append(c);
							break;
						case 4:
							sb2.Append(c);
							break;
						case 5:
							sb3.Append(c);
							break;
					}
				}
				s.name= sb5.ToString();
				// Skips the '#', or the '\r' when the section ended the line.
				st++;										// Next section
				i++;
			}
			string type=sb0.ToString();
			string stcolorc=sb1.ToString();
			string blockid=sb4.ToString();
			string pencolor=sb2.ToString();
			string fillcolor=sb3.ToString();
			
			if(i<4)												// Fields are a least four ?
				return -4;
			
			if(type=="starter")
				s.type=(int)bt.starter;
			else if(type=="regular")
				s.type=(int)bt.regular;
			else if(type=="value")
				s.type=(int)bt.value;
			else if(type=="bvalue")
				s.type=(int)bt.bvalue;
			else if(type=="if")
				s.type=(int)bt.If;
			else if(type=="ifelse")
				s.type=(int)bt.ifelse;
			else if(type=="forever")
				s.type=(int)bt.forever;
			else if(type=="loop")
				s.type=(int)bt.loop;
			else
				return -3;
			
			{
                int u=0;
                u = Convert.ToInt32(stcolorc, 16);
				int ind,n;
				for(n=_iScs.Count, ind=0;ind<n;ind++)
				{
					if(_iScs[ind].id==u)
						break;
				}
				if(ind==n)
					return -5;
				// cat is 1-based: the first category in _iScs gives 1.
				s.cat=ind+1;
			}
			// An empty pen color leaves 0; a bad fill color is only logged and leaves fcolor at 0.
			if(pencolor.Length>0)
				s.pcolor=Convert.ToUInt32(pencolor,16);
			try{
				s.fcolor=Convert.ToUInt32(fillcolor,16);
			}
			catch(Exception E)
            {
                UnityEngine.Debug.Log(E.Message);
			}
			s.id=Convert.ToUInt32(blockid,16);
			s.lastdebuginfos="";
			s.screenpos=new Rect();
			int ind2,n2;
			for(n2=iSis.Count, ind2=0;ind2<n2;ind2++)
			{
				if(iSis[ind2].id==s.id)
					break;
			}
			if(ind2!=n2)
				return -6;
			s.extradata=0;
			s.extrastatus=0;
			s.textcolor=gettextcolorfromfillcolor(s.fcolor);
			iSis.Add(s);
			// Skips the '\n' of the line break.
			st++;
		}while(a>=0);
        return 0;
	}

	/// <summary>
	/// Clears _iScs, then parses category lines into it, each as name#id#color with id and color in
	/// hex. Example: "Variables#1000#1a8cff", which init appends, gives id 0x1000 and color
	/// 0x1A8CFF. Returns -4 when a line has fewer than three sections and -5 on a repeated id.
	/// </summary>
	static int iS_parsecatsdef(string def)
	{
		_iScs.Clear();
		int a;
		int st=0;
		do{	// Each line of category definition file
			a=def.Substring(st).IndexOf("\r\n");

			int endl;
			if(a>=0)
				endl=st+a;
			else		// It is the last line without \r\n ?
				endl=st+def.Substring(st).Length;
			uint i=0;
			_iSc s= new _iSc();
			s.color=0;
			s.id=0;
			s.name="";
			s.x=s.y=0;
			s.cx=s.cy=0;
			s.obj=null;
			
			string pencolor="";
			string fillcolor="";
			while(st<endl)
			{
				int endsection=def.Substring(st).IndexOf('#');
				if(endsection>=0)
					endsection+=st;
				else
					endsection=st+def.Substring(st).Length;
				if(endsection>endl)
					endsection=endl;
				for(;st<endsection;st++)
				{
					switch(i)
					{
						case 0:
							s.name+=def[st].ToString();
							break;
						case 1:
							fillcolor+=def[st].ToString();
							break;
						case 2:
							pencolor+=def[st].ToString();
							break;
					}
				}
				st++;										// Next section
				i++;
			}
			
			if(i<3)												// Fields are a least three ?
				return -4;

			s.color=Convert.ToUInt32(pencolor,16);
			s.id=Convert.ToUInt32(fillcolor,16);
			int ind,n;
			for(n=_iScs.Count,ind=0;ind<n;ind++)
			{
				if(_iScs[ind].id==s.id)
					break;
			}
			if(ind!=n)
				return -5;
			_iScs.Add(s);
			st++;
		}while(a>=0);
		return 0;
	}

	/// <summary>
	/// Sets the 0x30000000 bits of the top byte: 0x00104080 becomes 0x30104080, while a top byte of
	/// 0xFF stays the same.
	/// </summary>
	static uint getlowcol(uint col)
	{
		col |= 0x30000000;
		return col;
	}
	/// <summary>
	/// Draws block i (which is also curpos), then recurses into its value blocks, its chain of
	/// following blocks, and its after2 and after3 inner blocks. It writes each block's size and
	/// screen rectangle, and each child's position, back into iSis, and appends an _iPi entry for
	/// every non-preview block. Child positions are stored relative to xref/yref, with
	/// offsetx/offsety added. Returns 1 only when this block's field count no longer matched its
	/// values.
	/// </summary>
	public static int iS_renderblock(int dontdrawafters, int palette, int handle, int calconly, uint curpos, int xref, int yref, int x, int y, int i, ref uint getcx, ref uint getcy,
		int highligth, int drawshadow,int ghost,int lowcol,ref List<_iPi> piPis, ref List<_iSi> iSis,int run,ref List<_iVi> piVis      // + updated blocks positions
		, uint offsetx, uint offsety	)
	{
		int is_return=0;
		if(highligth!=-1)
			lasthighlight= highligth;
		int origx=x;
		int origy=y;
		int cp=i;
		// The shadow is the same block in gray, 10 pixels down and right, drawn only for blocks
		// not enclosed in another block.
		if(drawshadow!=0 && iSis[cp].enclosedlevel==-1)
		{
			List<_iSu> iSus1 = new List<_iSu>();
			int index=0;
			int cpos=0;
			display.drawblock(palette, calconly, iSis[cp].type, iSis[cp].name,x+10,y+10,0xC0404040,0xC0404040,0xC0808080,1.0f,
				ref getcx,ref getcy,ref iSus1,curpos, ref iSis, ref index,ref cpos);            
        }
		uint cx=0;
		uint cy=0;
		int posintextarea=0;
		int posinarea3=0;
		List<_iSu> iSus=new List<_iSu>();
		// In run mode a block with nonzero stat gets factor 10; outside run mode the highlighted
		// block gets 5; every other case gets 1.
		float factor=run!=0 ? iSis[(int)curpos].stat!=0 ? 10.0f : 1.0f :  highligth==curpos ? 5.0f : 1.0f;
		// Ghost and preview blocks use translucent gray for both colors, and lowcol passes them
		// through getlowcol. fcol is taken from pcolor and lcol from fcolor.
		uint fcol = ghost!=0 || iSis[cp].preview!=0 ? 0xC0C0C0C0 : lowcol==0 ?  iSis[cp].pcolor : getlowcol(iSis[cp].pcolor);
		uint lcol = ghost!=0 || iSis[cp].preview!=0 ? 0xC0C0C0C0 : lowcol==0 ?  iSis[cp].fcolor : getlowcol(iSis[cp].fcolor);
		display.drawblock(palette, calconly, iSis[cp].type,iSis[cp].name,x,y,fcol,lcol,iSis[cp].textcolor,factor,
			ref cx,ref cy,ref iSus,curpos, ref iSis, ref posintextarea,ref posinarea3);
                        
        // _iSi is a struct: each update reads a copy, edits it and stores it back, or the change
        // is lost.
        iscratch._iSi ss = new iscratch._iSi();
        ss = iSis[cp];
		// Only palette blocks store their drawn position here; child blocks get theirs from the
		// parent's walk below.
		if(palette!=0)
		{
			ss.x = x;
			ss.y = y;
		}
		// The screen rectangle is scaled by iseditor.palettescale.
		ss.screenpos=new Rect(x*iseditor.palettescale,y*iseditor.palettescale,cx*iseditor.palettescale,cy*iseditor.palettescale);
		iSis[cp] = ss;
		if(run!=0 && INTER!=null)
		{
			// Debug text is cached in lastdebuginfos only when it has changed, and is drawn to the
			// right of the block.
			string blockinfos=INTER.is_getdebuginfo(ref iSis,ref piVis,(int)curpos);
			if(blockinfos.Length>0)
			{
				if(blockinfos!=iSis[(int)curpos].lastdebuginfos){
					iscratch._iSi stmp = iSis[(int)curpos];
					stmp.lastdebuginfos=blockinfos;
					iSis[(int)curpos] = stmp;
				}
				
				display.displayinfos(x+(int)cx,y,blockinfos);
			}
		}
        // The size must be stored before the chain walk below, which reads cy to place the next
        // block.
        iscratch._iSi ssize = iSis[cp];
        ssize.cx=cx;
		ssize.cy=cy;
		iSis[cp] = ssize;
		// When the field count differs from values (for example after the variables change),
		// values are reset to the parsed initial values and valuesblock gains a -1 for each field.
		if(iSus.Count!=iSis[cp].values.Count)
		{
			is_return=1;
			iSis[cp].values.Clear();	// In case of variables changes
			int k,nz;
			for(k=0,nz=iSus.Count;k<nz;k++)
			{
				iSis[cp].values.Add(iSus[k].initvalue);
				iSis[cp].valuesblock.Add(-1);
			}
		}

		getcx=cx;
		getcy=cy;
		
		// Preview blocks are drawn but not added for hit-testing.
		if(iSis[cp].preview==0)
		{
			_iPi pi;
			pi.x=x;
			pi.y=y;
			pi.cx=(int)cx;
			pi.cy=(int)cy;
			pi.index=curpos;
			pi.iSus=iSus;
			pi.area2y=posintextarea;
			pi.area3y = posinarea3;
			piPis.Add(pi);			// PLACE Position of normal blocks
		}
		// The values
		int len,j;
		// Value blocks plugged into fields are drawn at their own stored coordinates; the offset
		// is added to those coordinates after drawing.
		for(len=iSis[(int)curpos].valuesblock.Count, j=0;j<len;j++)
		{
			int ki=iSis[(int)curpos].valuesblock[j];
			if(ki!=-1)
			{
				uint cx2=0;
				uint cy2=0;
				if((iSis[ki].dontdraw & 1)==0 || iSis[ki].preview!=0)
				{
					iS_renderblock((int)0, palette,handle,calconly,(uint)ki,xref,yref,iSis[ki].x,iSis[ki].y,ki,ref cx2,ref cy2,     
						highligth,0, ghost,0,ref piPis,ref iSis,run,ref piVis,offsetx,offsety);
					iscratch._iSi ss3 = iSis[ki];
					ss3.x += (int)offsetx;
					ss3.y += (int)offsety;
					iSis[ki] = ss3;
				}
			}
		}
		// Following blocks are drawn by this loop rather than by recursion: each call gets
		// dontdrawafters=1 so it does not walk the chain again.
		if(iSis[cp].after!=-1 && dontdrawafters==0)		// Follow the chain of afters
		{
			bool d=false;
			if(iseditor.movingitem==cp)
				d=true;
			int ii=iSis[cp].after;
			int yh=y;
			do			// Draw his descendand
			{
				int xh=origx;
				// Blocks overlap by 14 pixels: a block at y=100 with cy=80 places the next one at
				// y=166.
				yh+=(int)iSis[cp].cy-14;
				cp=ii;
				uint curpos2 = (uint)cp;
				// An index past the end of the list ends the walk.
				if(cp>=iSis.Count)
				{
					break;
				}
				iscratch._iSi ss2 = iSis[cp];
				ss2.x =  xh-xref+(int)offsetx;
				ss2.y=  yh-yref+(int)offsety;
				iSis[cp] = ss2;
				if((iSis[cp].dontdraw & 1)==0 || iSis[cp].preview!=0)
				{
					uint cx2 = 0;
					uint cy2 = 0;
					iS_renderblock(1, palette,handle,calconly, curpos2,xref,yref, xh,yh,cp,
						ref cx2, ref cy2, highligth, drawshadow,ghost,0,ref piPis,ref iSis,run,ref piVis,offsetx,offsety);
				}
				// The walk stops after the block being dragged unless the chain began at that
				// block, so the blocks after it are not drawn here.
				if(!d && ii==iseditor.movingitem)
					break;
				ii=iSis[ii].after;
			}while(ii!=-1);
		}
		cp=(int)curpos;
		// after2 and after3 are placed at this block's origin plus its area2 and area3 offsets.
		int after2=iSis[cp].after2;
		if(after2!=-1)
		{
			int yh=origy;
			int xh=origx;
			xh+=iSis[cp].area2x;
			yh+=iSis[cp].area2y;
			uint curpos2=(uint)after2;
			int curpos22 = (int)curpos2;
			iscratch._iSi ss2 = iSis[(int)curpos22];
			ss2.x = xh-xref+(int)offsetx;
			ss2.y= yh-yref+(int)offsety;
			
            iSis[(int)curpos22] = ss2;
			if((iSis[(int)curpos22].dontdraw & 1)==0 || iSis[(int)curpos22].preview==1)
			{
				uint cx2=0;
				uint cy2=0;
				iS_renderblock((int)0, palette,handle,calconly,curpos2,xref,yref,xh,yh,(int)curpos22,ref cx2,ref cy2,
					highligth,drawshadow,ghost,0,ref piPis,ref iSis,run,ref piVis,offsetx,offsety);
			}
		}
		int after3 = iSis[cp].after3;
		if (after3 != -1)
		{
			int yh = origy;
			int xh = origx;
			xh += iSis[cp].area3x;
			yh += iSis[cp].area3y;
			uint curpos2 = (uint)after3;
			int curpos22 = (int)curpos2;
			iscratch._iSi ss2 = iSis[(int)curpos22];
			ss2.x = xh - xref + (int)offsetx;
			ss2.y = yh - yref + (int)offsety;

			iSis[(int)curpos22] = ss2;
			if ((iSis[(int)curpos22].dontdraw & 1) == 0 || iSis[(int)curpos22].preview != 0)
			{
				uint cx2 = 0;
				uint cy2 = 0;
				iS_renderblock((int)0, palette, handle, calconly, curpos2, xref, yref, xh, yh, (int)curpos22, ref cx2, ref cy2,
					highligth, drawshadow, ghost, 0, ref piPis, ref iSis, run, ref piVis,offsetx,offsety);
			}
		}
		
		// Return values from the recursive calls are not added in.
		return is_return;
	}
	/// <summary>
	/// Draws a whole program into the rectangle at x,y. Every block with no before and no valueof
	/// link is a root, and iS_renderblock draws the rest from it. Scroll offsets are divided by
	/// scale, so offsetx 100 at scale 2 shifts blocks by 50. Afterwards the iPis entries are made
	/// relative to x,y, and their furthest right and bottom edges go to maxx and maxy. Returns 1
	/// when any root reported a field-count change.
	/// </summary>
	public static int iS_render(int handle, int calconly, _iS s, int x, int y, uint cx, uint cy,float scale,int drawback,ref List<_iPi> iPis,int highlight,int run,
		List<_iVi> piVis, ref uint maxx,ref uint maxy, uint offsetx,uint offsety
		)
	{
		if(drawruncount++ < 10)
			run=0;
		uint cx1=0;
		uint cy1=0;
		// When calconly is set, the transform and clip setup are skipped.
		if(calconly==0)
		{
			beforedraw(scale);
			display.setclip(x,y,cx,cy,scale);
		}
		int onblocklie=0;
		iPis.Clear();
		if(drawback!=0)											// Clear the background rect
		{
			// The background fill uses unscaled units.
			cx=(uint)((float)cx/scale);
			cy=(uint)((float)cy/scale);
			display.fill(x,y,cx,cy, talsaromain.playermode ? 0xFFFFFF : 0xC0FFFFFF);
		}

		int len,i;
		len=s._iSis.Count;
		// Any block in the program ends the palette preview animation.
		if(len!=0)
			previewpalette=-1;
		for(i=0;i<len;i++)					// Draw the chained blocks
		{
			if(s._iSis[i].before==-1 && s._iSis[i].valueof==-1)
				if((s._iSis[i].dontdraw & 1)==0 || s._iSis[i].preview!=0)
				{
					uint cxx=0;
					uint cyy=0;
					if(iS_renderblock(0,0,handle,calconly,(uint)i, x,y, s._iSis[i].x + x-(int)((float)offsetx/scale), s._iSis[i].y + y - (int)((float)offsety/scale), i,
						ref cxx,ref cyy,
                        highlight,0,0,0,ref iPis,ref s._iSis,run,ref piVis,(uint)((float)offsetx/scale),(uint)((float)offsety/scale))!=0)		// Actual drawing
						onblocklie=1;
				}
		}
		len=iPis.Count;
		for( i=0;i<len;i++)
		{
			_iPi ss = iPis[i];
			ss.x-=x;
			ss.y-=y;
			iPis[i] = ss;
			if(ss.x+ss.cx>(int)cx1)
				cx1=(uint)(ss.x+ss.cx);
			if(ss.y+ss.cy>(int)cy1)
				cy1=(uint)(ss.y+ss.cy);
		}
		maxx=cx1;
		maxy=cy1;
		return onblocklie;
	}
	/// <summary>
	/// Records the scale and resets the clip on every call. Only the first call, when BD reaches 1,
	/// saves the current transform in initialmat and installs a scale matrix, so later calls leave
	/// the transform as it is.
	/// </summary>
	static void beforedraw(float scale)
	{
		BD++;
		globalscale=scale;
        Matrix mat = new Matrix();
            if (BD == 1)
            {
				initialmat=display.ge.Graphics.Transform;

                mat.Scale(scale, scale);
                

                display.ge.Graphics.Transform = mat;
            }
        ((AltSDK2.Runtime.Drawing.IGraphics)display.ge.Graphics).ResetClip();
    }
	/// <summary>
	/// The thumb length is cy*cy/maxcy and its start is offset/maxcy*cy, both divided by scale when
	/// drawn. For example, cy 400, maxcy 1600 and offset 600 give a 100-long thumb starting at 150.
	/// maxcy must be nonzero. The bar is 10 wide and sits 15 in from the right edge.
	/// </summary>
	public static void iS_drawverticalscrollbar(int handle,int x,int y,uint cx,uint cy,float scale,uint maxcy,uint offset)
	{
		uint sab=(uint)((float)cy*cy/maxcy);
		uint sav=(uint)((float)offset/maxcy*cy);

        display.fill((int)(x+cx-15),(int)((float)sav/scale),10,(uint)((float)sab/scale),K.SCROLLBARCOLOR);
	}
	/// <summary>
	/// Same layout along the bottom edge, using maxcx.
	/// </summary>
	public static void iS_drawhorizontalscrollbar(int handle,int x,int y,uint cx,uint cy,float scale,uint maxcx,uint offset)
	{
		uint sab=(uint)((float)cx*cx/maxcx);
		uint sav=(uint)((float)offset/maxcx*cx);
		display.fill((int)(x+(uint)((float)sav/scale)),(int)(y+cy-15),(uint)((float)sab/scale),10,K.SCROLLBARCOLOR);
	}
    
	// -------------------------------------------------- iS_renderpalette
	public struct _iUi{
		public int id;
		public int type;
		public int x;
		public int y;
		public uint cx;
		public uint cy;
	}
	
	/// <summary>
	/// Bounds of the duplicate and delete drop zones, set while a block is dragged; onduplicate and
	/// ondelete tell whether the pointer is over one of them.
	/// </summary>
	public static int palmidx1,palmidx2,palmidy11,palmidy12,palmidy21,palmidy22;
	public static bool onduplicate,ondelete;
	
	/// <summary>
	/// Draws the palette: the background, the category column on the left third, then the blocks of
	/// the selected category stacked down the rest. cat is 1-based, and -1 shows all blocks. While
	/// a block is dragged it draws the duplicate and delete zones instead and returns early. It
	/// also rebuilds the variable blocks in iSis when needed. Returns 1 during a preview or after a
	/// rebuild or a field-count change; maxcy receives the bottom of the last block.
	/// </summary>
	public static int iS_renderpalette(int handle,int calconly,int cat,ref List<_iSi> iSis,int x,int y,uint cx,uint cy,float scale,ref List<_iPi> iPis,int highlight,int drawback,
		ref List<_iUi> piUis,ref _iS piS,int forceupdate,ref uint maxcy,int offsetscrollpalettey,int curlang)
	{
		if(tuto.tutostat==1)	// No palette
			return 0;
		int j,len;
		int cats=_iScs.Count;
		int status = 0;
		// The preview moves to the next category every 800 ms and stops after the last one.
		if(previewpalette!=-1)
		{
			cat = previewpalette;
			int et=System.Environment.TickCount;
			if(et-previewpalettetime>800)
			{
				previewpalette++;
				previewpalettetime=System.Environment.TickCount;
				if(previewpalette==cats)
					previewpalette=-1;
			}
			status=1;
		}
		iPis.Clear();
		beforedraw(scale);		// Transformation matrix etc
		
		if(previewpalette!=-1)
		{
			// u runs from 0 to 1 between steps; the ellipse is u times the rectangle, centered,
			// with alpha 1-u, so it grows and fades.
			float u=(System.Environment.TickCount-previewpalettetime)/800.0f;
			display.ge.Graphics.FillEllipse(AltSDK2.Runtime.Drawing.Color.FromArgb(1-u, 0, 0.5, 0.5), x+(1-u)*cx/2, y+(1-u)*cy/2, cx-(1-u)*cx, cy-(1-u)*cy);
		}
        if (drawback!=0)											// Clear the background rect
		{
            display.fill(x,y,cx,cy, previewpalette!=-1 ? 0xFF0000FF : K.PALETTEBACKGROUNDCOLOR);
			display.line((int)(x + cx), y, (int)(x + cx), (int)(y + cy), K.PALETTELIMITLINECOLOR, 1f);
			// Category rows are 80 high. White is filled above and below the selected row, which
			// keeps the background color; for cat 3 the white covers 0-160 and from 240 down.
			if(cat>1)
			{
				display.fill(x, y, cx / 3, (uint)((cat - 1) * 80), 0xFFFFFF);
				display.line(x, y + (cat - 1) * 80, (int)(x + cx / 3), y + (cat - 1) * 80, K.PALETTELIMITLINECOLOR, 1f);
				display.line((int)(x + cx / 3), y + (cat - 1) * 80, (int)(x + cx / 3), y, K.PALETTELIMITLINECOLOR, 1f);
			}
			if ((int)cy > cat * 80)
			{
				display.fill(x, y + cat * 80, cx / 3, (uint)(cy - cat * 80), 0xFFFFFF);
				display.line(x, y + cat * 80, (int)(x + cx / 3), y + cat * 80, K.PALETTELIMITLINECOLOR, 1f);
				display.line((int)(x + cx / 3), y + cat * 80, (int)(x + cx / 3), (int)(y + cy), K.PALETTELIMITLINECOLOR, 1f);
			}
		}
		uint cx2=0;											// Draw the categories
		uint cy2=0;
		uint caty=0;
		for(j=0;j<cats;j++)
		{
			bool isselected=false;
			cx2=0;
			cy2=0;
			int cupx=0,cupy=0;
            uint cucx=0, cucy=0;
            if(cat==j+1)
                isselected = true;

			// Categories stack by the height rendercatname returns, and each label's rectangle is
			// stored in its category for hit-testing.
			display.rendercatname(0,(int)(y+caty),_iScs[j].name,_iScs[j].color,ref cupx,ref cupy, ref cucx, ref cucy,ref cx2,ref cy2,isselected ? 1 : 0);
			{

				iscratch._iSc ss = new iscratch._iSc();
				ss = _iScs[j];
				ss.x = cupx;
				ss.y = cupy;
				ss.cx = cucx;
				ss.cy = cucy;
				_iScs[j] = ss;
			}
			caty+=cy2;
		}
		onduplicate=false;
		ondelete=false;
		// The drop zones cover the right two thirds: duplicate is the top half minus 15 and delete
		// is the bottom half below a 30-high gap; a zone turns 0xFFFFF0 while the pointer is
		// inside it.
		if(iseditor.movingitem!=-1)
		{
			palmidy11=y;
			palmidy12=palmidy11+(int)cy/2-15;
			palmidy21=y+(int)cy/2+15;
			palmidy22=palmidy21+(int)cy/2-15;
			palmidx1=(int)cx/3;
			palmidx2=palmidx1+2*(int)cx/3;
			
			
			iseditor.gduplicatescratchblock.GetComponent<RectTransform>().anchoredPosition = new Vector2((palmidx1+(palmidx2-palmidx1)/2)*iseditor.palettescale,
				(palmidy11+(palmidy12-palmidy11)/2)*iseditor.palettescale);
			iseditor.gdeletescratchblock.GetComponent<RectTransform>().anchoredPosition = new Vector2((palmidx1+(palmidx2-palmidx1)/2)*iseditor.palettescale,
				-250+iseditor.palettescale*100);
			uint col=0xF0F0F0;
			int xx=(int)(iseditor.movex+x+cx);
			if(xx>=palmidx1 && xx<=palmidx2 && iseditor.movey>=palmidy11 && iseditor.movey<=palmidy21)
			{
				col=0xFFFFF0;
				onduplicate=true;
			}
			display.fill((int)(x+cx/3),y,2*cx/3,cy/2-15,col);
			col=0xF0F0F0;
			if(xx>=palmidx1 && xx<=palmidx2 && iseditor.movey>=palmidy21 && iseditor.movey<=palmidy22)
			{
				col=0xFFFFF0;
				ondelete=true;
			}
			display.fill((int)(x+cx/3),y+(int)cy/2+15,2*cx/3,cy/2-15,col);
			return 0;
		}
		// Blocks go to the right of the category column and are shifted up by the scroll offset
		// divided by scale.
		x+=(int)cx/3;
		len=iSis.Count;
		int offy=(int)(-offsetscrollpalettey/scale);
		cy2=0;
		cx2=0;
		piUis.Clear();
		for(j=0;j<len;j++)
		{
			cx2=0;
			cy2=0;
			if(cat==-1 || iSis[j].cat==cat)
			{
				List<_iVi> l=new List<_iVi>();
                // Palette blocks are drawn with palette=1 and a 10-pixel margin; blocks whose
                // dontdraw is 2 use getlowcol colors.
                if (iS_renderblock(0, 1, handle,calconly, (uint)j, 10+x, 10+y+ offy, 10+x, 10+y+offy, j,
					ref cx2,ref cy2,highlight,0,0,iSis[j].dontdraw==2 ? 1 : 0,ref (iPis),
					ref iSis,0,ref l,0,0) != 0)
					status=1;
				// Variable blocks have ids above 0x10000000 and get a "..." button on the right
				// tenth; id 0x10000003 yields button id 0x1003.
				if(iSis[j].id>0x10000000 && iSis[j].id<0x20000000)
				{
					int max=(int)cx-(int)cx/3;
					display.drawbutton(x+max*9/10,y+10+offy,(uint)(max/10),80,"...");
					piUis.Add(new _iUi{id=0x1000+(int)iSis[j].id-0x10000000,type=1,x=x+max*9/10,y=y+10+offy,cx=(uint)(max/10),cy=80});
				}
				// Each block takes its own height plus 10.
				y+=(int)cy2+10;
			}
		}
		maxcy=(uint)y;
		// The add button appears only when the last category is selected and it is the variables
		// category with id 0x1000 that init appends.
		if(cat==cats && _iScs.Count>0 && _iScs[cat-1].id==0x1000)		// Add variable category, display add button
		{
			int max=(int)cx-(int)cx/3;
			display.drawbutton(x+max/4,10+offy,(uint)(max/2),80,"+");
			piUis.Add(new _iUi{id=0x1000,type=1,x=x+max/4,y=10+offy,cx=(uint)(max/2),cy=80});
		}
		// Add new variables
		if( forceupdate!=0 || cat!=lastcat || lastnvars!=piS._iVis.Count)
		{
			lastnvars=piS._iVis.Count;
			len=iSis.Count;
			for(j=len;j>0;j--)
				if(iSis[j-1].cat==cats && _iScs[cats-1].id==0x1000)
					iSis.RemoveAt( j-1);
			lastcat=cat;
			if(cat==cats && _iScs[cat-1].id==0x1000)
			{
                // One Value block per variable, with id 0x10000000 plus the variable's 1-based
                // number. su.Value is 3, the same number as bt.value.
                iscratch._iSi s = new iscratch._iSi();
				len=piS._iVis.Count;
				
				for(j=0;j<len;j++)
				{
					s.name=piS._iVis[j].name;
					s.pcolor=0x104080;
					s.fcolor=0x1A8CFF;
					s.type=su.Value;
					s.cat=(int)cat;
					s.before=-1;
					s.valueof=-1;
					s.posvalueof=-1;
					s.x=0;
					s.y=0;
					s.values=new List<string>();
					s.valuesblock=new List<int>();
					s.valueoflevel=-1;
					s.enclosedlevel=-1;
					s.cx=0;
					s.cy=0;
					s.beforearea=0;
					s.after=-1;
					s.after2=-1;
					s.after3 = -1;
					s.area2x=0;
					s.area2y=0;
					s.area3x = 0;
					s.area3y = 0;
					s.dontdraw=0;
					s.preview=0;
					s.stat=0;
					s.next=0;
					s.time=0;
					s.curtime=0;
					s.pcvalues=new List<double>();
					s.isnum=new List<int>();
					s.pccvalues=new List<int>();
					s.varindex=new List<int>();
					s.obj=null;
					s.extradata=0;
					s.extrastatus=0;
					s.id= (uint)(0x10000000+j+1);
					s.lastdebuginfos="";
					s.screenpos=new Rect();
					s.textcolor=gettextcolorfromfillcolor(s.fcolor);
					iSis.Add(s);
				}
				// A single set block lists every variable as options for its first field,
				// defaulting to the first variable; iS_parseblockname later splits its name.
				// su.String2 is 2, the same number as bt.regular. With variables a and b, the name
				// is the translation of "Mettre", then " {V[a;b]:a} ", the translation of "à", and
				// " {V:0}".
				if(len>0)
				{
                    s.name =language.gettranslation("Mettre");
					s.name+=(" {V[");
					for(j=0;j<len;j++)
					{
						if(j>0)
							s.name+=(";");
						s.name+=(piS._iVis[j].name);
					}
					s.name=s.name+"]:"+piS._iVis[0].name+"} "+language.gettranslation("à")+" {V:0}";
					s.pcolor=0x104080;
					s.fcolor=0x1A8CFF;
					s.cat=(int)cat;
					s.before=-1;
					s.valueof=-1;
					s.posvalueof=-1;
					s.x=0;
					s.y=0;
					s.values=new List<string>();
					s.valuesblock=new List<int>();
					s.valueoflevel=-1;
					s.enclosedlevel=-1;
					s.cx=0;
					s.cy=0;
					s.beforearea=0;
					s.after=-1;
					s.after2=-1;
					s.after3 = -1;
					s.area2x=0;
					s.area2y=0;
					s.area3x = 0;
					s.area3y = 0;
					s.dontdraw=0;
					s.preview=0;
					s.stat=0;
					s.next=0;
					s.time=0;
					s.curtime=0;
					s.pcvalues=new List<double>();
					s.isnum=new List<int>();
					s.pccvalues=new List<int>();
					s.varindex=new List<int>();
					s.obj=null;
					s.extradata=0;
					s.extrastatus=0;
					s.id= 0x10000000;
					s.type=su.String2;
					s.lastdebuginfos="";
					s.screenpos=new Rect();
					s.textcolor=gettextcolorfromfillcolor(s.fcolor);
					iSis.Add(s);
					len=piS._iSis.Count;
					// Set blocks already in the program get the new name so their options follow
					// the variables.
					for(j=0;j<len;j++)
						if(piS._iSis[j].id== 0x10000000)
						{
                            iscratch._iSi ss3 = piS._iSis[j];
                            ss3.name = s.name;
                            piS._iSis[j] = ss3;
						}
					// Returning 1 asks the caller to recompile.
					status=1;
				}
			}
		}
        return status;
    }// Returns TRUE if we have to recompile the scratch

	/// <summary>
	/// Categories are parsed before blocks because each block line names its category by id. Unless
	/// dontaddvars is set, a Variables category with id 0x1000 is appended, and iS_renderpalette
	/// fills it with variable blocks. Returns -1 for a category error or -2 for a block error,
	/// logging the parser's code; returns 0 otherwise.
	/// </summary>
	public static int init(string cats,string blocks,bool dontaddvars=false)	// Call at start of application to load categories and blocks definitions files
	{
		if(!dontaddvars)
			cats=cats+"\r\n"+language.gettranslation("Variables")+"#1000#1a8cff";
		int r=iS_parsecatsdef(cats);
		if(r<0)
		{
			UnityEngine.Debug.LogError("iScratch: error "+r+" parsing categories definitions");
			return -1;
		}
		r=iS_parseblockdef(blocks);
		if(r<0)
		{
			UnityEngine.Debug.LogError("iScratch: error "+r+" parsing blocks definitions");
			return -2;
		}
		return 0;
	}
	/// <summary>
	/// A program variable holding both a numeric and a string value; name becomes the label of its
	/// palette block.
	/// </summary>
	public struct _iVi{
		public string name;
		public double value;
		public string svalue;
		public int isnum;
		};
	
	
	public struct _iS{		// This structure contains all the structures needed for the drawing of the language blocks
		/// <summary>
		/// Index links inside each block point into this same list.
		/// </summary>
		public List<_iSi> _iSis;		// A block of the language
		public List<_iVi> _iVis;		// A variable list
		public int modified;			// Status of the language (to know when it is worth recompiling)
		public int runing;				// Status of the language
		public int stopped;				// Status of the language
		public int pause;
		public int step;
		public double cycletime;
		public uint cycles;
		public int optionlangfixed;
	};
	/// <summary>
	/// id and color come from the category file; x, y, cx and cy hold the label rectangle from the
	/// last palette draw.
	/// </summary>
	public struct _iSc{         // This structure contains the color of a category
		public uint id;
		public string name;
		public uint color;
		public int x;
		public int y;
		public uint cx;
		public uint cy;
		public GameObject obj;
	}
	
	/// <summary>
	/// before, after, after2, after3 and valueof are indexes into the same list, with -1 meaning
	/// none. cat is the 1-based category index. cx and cy are the size from the last draw, and
	/// screenpos is its scaled rectangle.
	/// </summary>
	public struct _iSi{			// This structure contains a block
		public uint id;
		public string name;
		public uint pcolor;
		public uint fcolor;
		public uint textcolor;
		public int type;
		public int cat;
		public int before;
		public int beforearea;
		public int after;
		public int after2;
		public int after3;
		public int valueof;
		public int posvalueof;
		public int x;
		public int y;
		public List<string> values;		// Used by editor to allow user to change values in a block
		public List<int> valuesblock;	// Links to position of values in block definitions
		public int valueoflevel;
		public int enclosedlevel;
		public uint cx;
		public uint cy;
		public int area2x;
		public int area3x;
		public int area2y;
		public int area3y;
		public int dontdraw;
		public int preview;
		public int stat;
		public int next;			// for loops
		public double time;
		public double curtime;
		public List<double> pcvalues;
		public List<int> isnum;
		public List<int> pccvalues;
		public List<int> varindex;
		public int extrastatus;
		public int extradata;
		public GameObject obj;
        public string lastdebuginfos;
        public Rect screenpos;
	}
	/// <summary>
	/// Type codes set from the first section of a block definition.
	/// </summary>
	public static class bt{ //block types
		public const int unknow=0,starter=1,regular=2,value=3,bvalue=4,If=5,ifelse=6,forever=7,loop=8;
	}
	
	/// <summary>
	/// Produced by iS_parseblockname, which leaves the position and edit fields at zero.
	/// </summary>
	public struct _iSu{				// This structure contains the information about structure of a block field
		public int type;
		public string str;
		public string options;
		public string initvalue;
		public uint x;
		public uint y;
		public uint width;
		public uint height;
		public int editx;
		public int edity;
		public uint editcx;
		public uint editcy;
	}
	
	public static class su{		// Structure field types in block definition file
		public const int String=1,String2=2,Value=3,Bvalue=4; // Fix string,String with value,value,boolean value
	}
	void Start () {
	
	}

	void Update () {
	
	}
}
