/*
 * Runs an in-game block program editor: each frame Update hit-tests the pointer against laid-out
 * palette blocks (piPis) and program blocks (iPisP), drags palette templates into the program,
 * moves, snaps, duplicates or deletes program blocks, opens inline value editors, and scrolls or
 * zooms the view. Program blocks live in INTER.myiS._iSis and refer to each other only by list
 * index (before, after, after2, after3, valueof, valuesblock), so every structural change must
 * keep those indices consistent and then call updatealldeeplevels. Whenever the static counter
 * changed is raised, Update rebuilds indented text from the blocks and writes it into the code
 * editor. iS_save and iS_load turn a block list into a versioned binary layout encoded as hex and
 * back, and the duplicate action reuses them on a subtree. Most state is static so other classes
 * and the static helpers can read and set it without an instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using AltSDK2.Runtime.Drawing;
using Color = UnityEngine.Color;
using TMPro;
using SimpleFileBrowser;

public class iseditor : MonoBehaviour
{
   /// <summary>
   /// Edit counter. Any value above 0 makes the next Update regenerate the code editor text from
   /// the blocks and reset it to 0. Edits, drops, deletes and iS_load increment it.
   /// </summary>
   public static int changed=0;
   public static int donteraseprog=0;
   /// <summary>
   /// Set by Update to 1 while the pointer is inside the scaled palette rectangle or a palette item
   /// is still selected. A mouse press with it set starts palette scrolling instead of program
   /// scrolling.
   /// </summary>
   public static int overpalette=0;
   public static int forcepaletteupdate=0;
   public static int canscrollpalettey=0;
   /// <summary>
   /// Vertical scroll of the palette in pixels. While dragging it is kept between 0 and maxpalettey
   /// minus the screen bottom.
   /// </summary>
   public static int offsetscrollpalettey=0;
   public static int maxpalettey=0;
   public static int scrollingpalette=0;
   /// <summary>
   /// Scroll anchor taken at mouse press: pointer y plus the current offset. The offset then
   /// becomes scrolly minus the current y; for example, press at y=300 with offset 40 gives 340,
   /// and moving to y=250 gives offset 90.
   /// </summary>
   public static int scrolly=0;
   /// <summary>
   /// Allow flags checked on mouse press: only a nonzero flag starts horizontal or vertical
   /// scrolling of the program area.
   /// </summary>
   public static int canscrollprogx=0;
   public static int canscrollprogy=0;
   public static int offsetscrollprogx=0;
   public static int maxprogx=0;
   public static int offsetscrollprogy=0;
   public static int maxprogy=0;
   public static int scrollingprogx=0;
   public static int scrollingprogy=0;
   public static int scrollprogx=0;
   public static int scrollprogy=0;
   /// <summary>
   /// Shared zoom factor. Update clamps it to the range 0.1 to 2 and copies it into progscale, so
   /// palette and program always zoom together.
   /// </summary>
   public static float palettescale=0.5f;
   public static float progscale=0.5f;
   /// <summary>
   /// Index of the palette template under the pointer, or -1. It is recomputed on every Update
   /// frame while no drag or move is in progress.
   /// </summary>
   public static int curselectedpaletteitem=-1;
   public static int curselectedprogitem=-1;
   /// <summary>
   /// Laid-out palette entries; each has the template index, a rectangle (x, y, cx, cy) in unscaled
   /// units and per-part edit rectangles in iSus, used for hover and slot hit-testing.
   /// </summary>
   public static List<iscratch._iPi> piPis=new List<iscratch._iPi>();
   /// <summary>
   /// Index into iscratch.iSis of the palette template being dragged, or -1. The drag coordinates
   /// beside it are in unscaled palette units.
   /// </summary>
   public static int dragingitem=-1;
   public static int dragxstart,dragystart,dragx,dragy,dragmousex,dragmousey;
   public static int curselectedui=-1;
   public static int curselectedpalettecat=-1;
   /// <summary>
   /// Index into INTER.myiS._iSis of the program block being moved, or -1. movex and movey hold its
   /// live position in unscaled program units.
   /// </summary>
   public static int movingitem=-1;
   public static int movexstart,moveystart,movex,movey,movemousex,movemousey;
   /// <summary>
   /// Snap candidates recomputed on every frame of a drag or move and consumed on mouse release.
   /// The value variants name a block and slot position to plug into; the others name a block whose
   /// after (area 1), after2 (area 2) or after3 (area 3) link receives the dropped block.
   /// </summary>
   public static int possiblelandingvalueitem=-1,possiblelandingvaluepositem=-1,possiblelandingitem=-1,possiblelandingitemarea,possiblelandingbeforeitem,possiblelandingx,possiblelandingy,possiblelandingitemprog=-1,possiblelandingbeforeitemprog,possiblelandingxprog,possiblelandingyprog,possiblelandingvalueprogitem=-1;
   public static List<iscratch._iUi> iUis=new List<iscratch._iUi>();
   /// <summary>
   /// editable is 0 when no slot is hovered, 1 for a value slot in the palette and 2 for one in the
   /// program. The rectangle fields are already multiplied by the zoom, and editableitem with
   /// editableitemvaluepos name the block and slot to edit.
   /// </summary>
   public static int editable=0,editablex,editabley,editablecx,editablecy,editableitem,editableitemvaluepos;
   /// <summary>
   /// Slot text captured when the text input opens.
   /// </summary>
   public static string editsavevalue;
   public GameObject deletescratchblock;
   public GameObject duplicatescratchblock;
   /// <summary>
   /// Static copies filled by init so the static parts of the editor can reach the delete and
   /// duplicate drop targets.
   /// </summary>
   public static GameObject gdeletescratchblock;
   public static GameObject gduplicatescratchblock;
   

   /// <summary>
   /// setmode sets display.dontdraw only for mode 1, so blocks are not drawn in script-only mode.
   /// </summary>
   public static int progmode=1; //0:block+script  1:script  2:block
   public static List<iscratch._iPi> iPis=new List<iscratch._iPi>();
   /// <summary>
   /// Laid-out program blocks; index refers to INTER.myiS._iSis, and x, y, cx, cy, area2y, area3y
   /// and iSus give the hit and snap rectangles in unscaled units.
   /// </summary>
   public static List<iscratch._iPi> iPisP=new List<iscratch._iPi>();
   public static bool drawonlypalette=false;
   public interpretor INTER;
   public Button blockandscript;
   public Button blocks;
   public Button script;
   static Button sblockandscript;
   static Button sblocks;
   static Button sscript;
   public GameObject[] toshowinblockmode;
   public GameObject[] toshowinscriptmode;
   /// <summary>
   /// Update sets it to 1 just before writing generated text into the code editor; onmodifyscript
   /// reads it to decide whether to take the early return, then clears it to 0.
   /// </summary>
   public static int disablescriptwarning=0;
   public static bool scriptwarningdisplayed=false;
   /// <summary>
   /// True once the program is being edited as text only; while set, the block and block-and-script
   /// buttons stay hidden.
   /// </summary>
   public static bool purescript=false;
   public GameObject blockbutton;
   public GameObject blockandscriptbutton;
   static GameObject sblockbutton;
   static GameObject sblockandscriptbutton;
   public GameObject exportbutton;
   public GameObject importbutton;
   public GameObject sendtorealbutton;
   public GameObject sendtorealbuttonpython;
   /// <summary>
   /// Version number written into every save. iS_save branches on this constant, while iS_load
   /// branches on the version it reads from the data.
   /// </summary>
   static uint FILEVERSION = 103;
   /// <summary>
   /// One-based palette category; a click on category i sets it to i+1.
   /// </summary>
   public static int curcat=1;
   /// <summary>
   /// 1 between mouse press and release; scrolling only follows the pointer while it is set.
   /// </summary>
   int lbuttondown=0;
   /// <summary>
   /// 0 when no inline editor is open, 1 while the text input is open, 4 while the option dropdown
   /// is open.
   /// </summary>
   int editing=0;
   /// <summary>
   /// Indices gathered by recursivedelete for the delete and duplicate actions.
   /// </summary>
   private List<int> tobedeleted=new List<int>();
   public GameObject uservalinput;
   public GameObject userdropdown;
   public GameObject keys;
   public GameObject helpaddblock;
   public GameObject helpzoom;
   public GameObject helpmoveblock;
   /// <summary>
   /// Text generated from the blocks the last time changed was handled; oncancel puts it back into
   /// the editor.
   /// </summary>
   string lastprog;
   public GameObject running;
   public GameObject notrunning;
   public GameObject progrunning;
   public GameObject prognotrunning;
   public static bool disable=false;
   public GameObject addavariable;
   public GameObject addavariableokbutton;
   public InputField variablename;
   public GameObject editavariable;
   public GameObject editavariableokbutton;
   public InputField editvariablename;
   public Text oldvariablename;
   
   /// <summary>
   /// Pushes nesting levels down from item. A block linked through after keeps the same
   /// enclosedlevel; blocks in after2 or after3 get enclosedlevel+1; blocks plugged into value
   /// slots keep enclosedlevel but get valueoflevel+1. Example: a root at (-1,-1) gives its after2
   /// body level 0, and a value block inside that body gets enclosedlevel 0 and valueoflevel 0.
   /// Update uses these levels to pick the innermost block under the pointer. Recursion depth grows
   /// with chain length.
   /// </summary>
   void updatedeeplevel(int item){
      int after=INTER.myiS._iSis[item].after;
      if(after!=-1){
         iscratch._iSi iSi=INTER.myiS._iSis[after];
         iSi.enclosedlevel=INTER.myiS._iSis[item].enclosedlevel;
         INTER.myiS._iSis[after]=iSi;
         updatedeeplevel(after);
      }
      int after2=INTER.myiS._iSis[item].after2;
      if(after2!=-1){
         iscratch._iSi iSi=INTER.myiS._iSis[after2];
         iSi.enclosedlevel=INTER.myiS._iSis[item].enclosedlevel+1;
         INTER.myiS._iSis[after2]=iSi;
         updatedeeplevel(after2);
      }
      int after3=INTER.myiS._iSis[item].after3;
      if(after3!=-1){
         iscratch._iSi iSi=INTER.myiS._iSis[after3];
         iSi.enclosedlevel=INTER.myiS._iSis[item].enclosedlevel+1;
         INTER.myiS._iSis[after3]=iSi;
         updatedeeplevel(after3);
      }
      
      // Each occupied value slot is recursed into, so nested values deepen valueoflevel by one per
      // level.
      int vb=INTER.myiS._iSis[item].valuesblock.Count;
      for(int vi=0;vi<vb;vi++){
         int vition=INTER.myiS._iSis[item].valuesblock[vi];
         if(vition!=-1){
            iscratch._iSi iSi=INTER.myiS._iSis[vition];
            iSi.enclosedlevel=INTER.myiS._iSis[item].enclosedlevel;
            iSi.valueoflevel=INTER.myiS._iSis[item].valueoflevel+1;
            INTER.myiS._iSis[vition]=iSi;
            updatedeeplevel(vition);
         }
      }
   }

   /// <summary>
   /// Recomputes levels for the whole program. A root is any block index that no block references
   /// through after, after2, after3 or valuesblock; each root is reset to (-1,-1) and its tree is
   /// walked. The root search checks every pair of blocks, so cost grows with the square of the
   /// block count.
   /// </summary>
   void updatealldeeplevels(){
      int maxblock=INTER.myiS._iSis.Count;
      
      //find roots
      List<int> roots=new List<int>();
      for(int t=0;t<maxblock;t++){
         int f;
         for(f=0;f<maxblock;f++){
            // Leaves the inner scan at the first block that links to t by a stack link.
            if(INTER.myiS._iSis[f].after==t || INTER.myiS._iSis[f].after2==t || INTER.myiS._iSis[f].after3==t) break;
            int n=INTER.myiS._iSis[f].valuesblock.Count;
            int i;
            for(i=0;i<n;i++){
               if(INTER.myiS._iSis[f].valuesblock[i]==t) break;
            }
            // i stopping before n means t was found in a value slot of block f, so t is not a
            // root.
            if(i!=n) break;
         }
         // Scanning to the end without a break means nothing references t.
         if(f==maxblock){
            roots.Add(t);
         }
      }
      maxblock=roots.Count;
      for(int t=0;t<maxblock;t++){
         iscratch._iSi iSi=INTER.myiS._iSis[roots[t]];
         iSi.enclosedlevel=-1;
         iSi.valueoflevel=-1;
         INTER.myiS._iSis[roots[t]]=iSi;
         updatedeeplevel(roots[t]);
      }

   }
   /// <summary>
   /// Collects item and everything under it in preorder: first blocks in its value slots, then the
   /// after, after2 and after3 chains. item is always first in tobedeleted. It only fills the list;
   /// callers decide what to do with the indices.
   /// </summary>
   void recursivedelete(int item){
      tobedeleted.Add(item);
      int vb=INTER.myiS._iSis[item].valuesblock.Count;
      for(int vi=0;vi<vb;vi++){
         int vition=INTER.myiS._iSis[item].valuesblock[vi];
         if(vition!=-1){
            recursivedelete(vition);
         }
      }
      
      int after=INTER.myiS._iSis[item].after;
      if(after!=-1){
         recursivedelete(after);
      }
      after=INTER.myiS._iSis[item].after2;
      if(after!=-1){
         recursivedelete(after);
      }
      after=INTER.myiS._iSis[item].after3;
      if(after!=-1){
         recursivedelete(after);
      }
   }

   /// <summary>
   /// Block-only view: mode 2, block-mode objects shown and script-mode objects hidden.
   /// </summary>
   public void onblock(){
      setmode(2);
      int p=toshowinblockmode.Length;
      for(int i=0;i<p;i++){
         toshowinblockmode[i].SetActive(true);
      }
      p=toshowinscriptmode.Length;
      for(int i=0;i<p;i++){
         toshowinscriptmode[i].SetActive(false);
      }
   }
   /// <summary>
   /// Mode 0: both groups of objects shown.
   /// </summary>
   public void onblockandscript(){
      setmode(0);
      int p=toshowinblockmode.Length;
      for(int i=0;i<p;i++){
         toshowinblockmode[i].SetActive(true);
      }
      p=toshowinscriptmode.Length;
      for(int i=0;i<p;i++){
         toshowinscriptmode[i].SetActive(true);
      }
   }
   /// <summary>
   /// Script-only view: mode 1, which also stops block drawing through setmode.
   /// </summary>
   public void onscript(){
      setmode(1);
      int p=toshowinblockmode.Length;
      for(int i=0;i<p;i++){
         toshowinblockmode[i].SetActive(false);
      }
      p=toshowinscriptmode.Length;
      for(int i=0;i<p;i++){
         toshowinscriptmode[i].SetActive(true);
      }
   }

   /// <summary>
   /// Static so it can run without an instance; it relies on the button copies stored by init, and
   /// skips any that are not set.
   /// </summary>
   public static void switchtopurescriptmode(){
         setmode(1);
         purescript=true;
         scriptwarningdisplayed=true;
         if(sblockbutton) sblockbutton.SetActive(false);
         if(sblockandscriptbutton) sblockandscriptbutton.SetActive(false);
   }
   /// <summary>
   /// Handler for changes in the code editor; it adds 2 to completion.progchanged on every call. In
   /// mode 1 the first change locks the editor into pure script mode and hides the block buttons.
   /// </summary>
   public void onmodifyscript(){
      completion.progchanged+=2;
      if(progmode==1){
         scriptwarningdisplayed=true;
         if(blockbutton) blockbutton.SetActive(false);
         if(blockandscriptbutton) blockandscriptbutton.SetActive(false);
         purescript=true;
      }
      // When the change did not come from Update (disablescriptwarning is 0) and the warning flag
      // is not yet set, the flag is set and the method returns, skipping the empty-text check and
      // leaving disablescriptwarning at 0.
      if(disablescriptwarning==0 && !scriptwarningdisplayed){
         scriptwarningdisplayed=true;
         return;
      }
      // Clearing all text leaves pure script mode and brings the block buttons back.
      if(codeeditor.InputField.text.Length==0){
         purescript=false;
         scriptwarningdisplayed=false;
         if(blockbutton) blockbutton.SetActive(true);
         if(blockandscriptbutton) blockandscriptbutton.SetActive(true);
      }
      
      disablescriptwarning=0;
   }
   /// <summary>
   /// Accepts switching to script-only editing: mode 1, block buttons hidden, focus back in the
   /// editor.
   /// </summary>
   public void onok(){
      onscript();
      if(blockbutton) blockbutton.SetActive(false);
      if(blockandscriptbutton) blockandscriptbutton.SetActive(false);
      purescript=true;
      codeeditor.InputField.ActivateInputField();
   }
   /// <summary>
   /// Reverts the editor to the last generated program and clears the warning flag so the next edit
   /// is handled afresh.
   /// </summary>
   public void oncancel(){
      codeeditor.InputField.text=lastprog;
      scriptwarningdisplayed=false;
      codeeditor.InputField.ActivateInputField();

   }
   
   /// <summary>
   /// Sets the mode and colours the matching button cyan and the other two white. The buttons are
   /// touched only when sblockandscript is set, because the static copies are empty before init has
   /// run.
   /// </summary>
   static void setmode(int m){
      if(m==1){
         display.dontdraw=true;
      }
      else{
         display.dontdraw=false;
      }
      progmode=m;
      if(sblockandscript){
         ColorBlock cb=sblockandscript.GetComponent<Button>().colors;
         cb.selectedColor=cb.normalColor=(m==0)?Color.cyan:Color.white;
         sblockandscript.GetComponent<Button>().colors=cb;
         cb=sscript.GetComponent<Button>().colors;
         cb.selectedColor=cb.normalColor=(m==1)?Color.cyan:Color.white;
         sscript.GetComponent<Button>().colors=cb;
         cb=sblocks.GetComponent<Button>().colors;
         cb.selectedColor=cb.normalColor=(m==2)?Color.cyan:Color.white;
         sblocks.GetComponent<Button>().colors=cb;
      }
   }
   /// <summary>
   /// Copies inspector references into statics, parks the delete and duplicate targets off-screen,
   /// resets scroll and mode state to block-and-script, then shows the send buttons only for a
   /// single selected object whose device or system name matches one of the listed names.
   /// </summary>
   public void init(){
      gduplicatescratchblock=duplicatescratchblock;
      gdeletescratchblock=deletescratchblock;
      if(duplicatescratchblock && deletescratchblock){
         // (-1000,-1000) places both targets outside the visible area until a block move sizes and
         // uses them.
         duplicatescratchblock.GetComponent<RectTransform>().anchoredPosition=new Vector2(-1000,-1000);
         deletescratchblock.GetComponent<RectTransform>().anchoredPosition=new Vector2(-1000,-1000);
      }
      scrollingprogx=0;
      scrollingprogy=0;
      scrollingpalette=0;
      lbuttondown=0;
      curcat=1;
      sblockandscript=blockandscript;
      sblocks=blocks;
      sscript=script;
      sblockbutton=blockbutton;
      sblockandscriptbutton=blockandscriptbutton;
      // Console reference made static for cout, couterr and changelastline.
      sconsole=console;
      scriptwarningdisplayed=false;
      purescript=false;
      setmode(0);
      if(helpmoveblock){
         helpmoveblock.SetActive(false);
      }
      if(sendtorealbutton){
         sendtorealbutton.SetActive(false);
         // The send buttons stay hidden unless exactly one object is selected.
         if(talsaromain.selectedObjects.Count==1){
            midevice md=talsaromain.selectedObjects[0].GetComponent<midevice>();
            if(md && md.devicename=="ev3") sendtorealbutton.SetActive(true);
            if(md && md.catname=="Arduino") sendtorealbutton.SetActive(true);
            if(md && (md.devicename=="Codok" || md.devicename=="Maqueen")) sendtorealbutton.SetActive(true);
            if(md && md.catname=="Ednex") sendtorealbutton.SetActive(true);
            msystem ms=talsaromain.selectedObjects[0].GetComponent<msystem>();
            if(ms && (ms.internalname=="mbot.mbot" || ms.internalname=="Mbot")) sendtorealbutton.SetActive(true);
         }
      }
      // The second button checks the same names as the first except the category tested on its own
      // line above.
      if(sendtorealbuttonpython){
         sendtorealbuttonpython.SetActive(false);
         if(talsaromain.selectedObjects.Count==1){
            midevice md=talsaromain.selectedObjects[0].GetComponent<midevice>();
            if(md && md.devicename=="ev3") sendtorealbuttonpython.SetActive(true);
            if(md && md.catname=="Arduino") sendtorealbuttonpython.SetActive(true);
            if(md && (md.devicename=="Codok" || md.devicename=="Maqueen")) sendtorealbuttonpython.SetActive(true);
            msystem ms=talsaromain.selectedObjects[0].GetComponent<msystem>();
            if(ms && (ms.internalname=="mbot.mbot" || ms.internalname=="Mbot")) sendtorealbuttonpython.SetActive(true);
         }
         
         
      }     
   }
   void Start()
   {
      init();
   }

   
   /// <summary>
   /// Splits str on sep and drops empty pieces. The loop runs to i==n so the last piece is flushed.
   /// Example: "a;;b;" gives ["a","b"].
   /// </summary>
   List<string> parse(string str,char sep){
      List<string> m=new List<string>();
      string s="";
      for(int i=0,n=str.Length;i<=n;i++){
         if(i==n || str[i]==sep){
            if(s.Length>0) m.Add(s);
            s="";
            continue;
         }
         s+=str[i].ToString();
      }
      return m;
   }
   /// <summary>
   /// Replaces every "$SHARP$" marker with "#"; 7 is the marker length. Example: "x$SHARP$y"
   /// becomes "x#y".
   /// </summary>
   string replacesharp2(string s){
      for(;;){
         int p=s.IndexOf("$SHARP$");
         if(p<0) break;
         s=s.Substring(0,p)+"#"+s.Substring(p+7);
      }
      return s;
   }
   /// <summary>
   /// When true, createedit returns at once and no inline editor opens.
   /// </summary>
   public static bool disableeditzones=false;
   
   int lastoverpalette=0;
   /// <summary>
   /// Deferred resize request for the text input: 1 for a palette slot, 2 for a program slot.
   /// Update waits until pleaseupdateeditcount counts down to 0, then refits the input to the
   /// slot's laid-out width.
   /// </summary>
   public static int pleaseupdateedit=0;
   public static int pleaseupdateeditcount=0;
   public static int pleaseupdatedropdown=0;
   public static int pleaseupdatedropdowncount=0;

   /// <summary>
   /// Opens an inline editor over the slot described by the editable fields. A palette slot
   /// (editable 1) only clears editable. For a program slot with options, a dropdown is shown
   /// unless forceinputtext is true; otherwise a text input is placed and sized over the slot and
   /// filled with its current value.
   /// </summary>
   void createedit(bool forceinputtext){
      if(disableeditzones) return;
      // No new editor opens while one is open and onpeditor is set.
      if(editing!=0 && onpeditor!=0) return;
      string text="";
      if(editable==1){
         editable=0;
         return;
      }
      else if(editable==2){
         int n=iPisP.Count;
         int i;
         for(i=0;i<n;i++){
            if(iPisP[i].index==editableitem) break;
            
         }
         // If the block is not in the program layout, nothing opens.
         if(i==n){
            return;
         }
         // Options are the ';'-separated list of that name part after $SHARP$ markers become "#";
         // for example "a;b$SHARP$" gives entries "a" and "b#".
         if(!forceinputtext && iPisP[i].iSus[editableitemvaluepos].options.Length>0){
            int t=(int)iPisP[i].index;
            uint blockid=INTER.myiS._iSis[t].id;
            List<string> options=parse(replacesharp2(iPisP[i].iSus[editableitemvaluepos].options),';');
            Rectangle r=display.screenrect;
            RectTransform rtin=userdropdown.GetComponent<RectTransform>();
            // Slot positions count from the top, Unity positions from the bottom, so y is flipped:
            // Height - 30*progscale - editabley + 6. With Height 800, progscale 0.5 and editabley
            // 200 that gives 591. In player mode the position is also scaled by the parent's
            // lossyScale.
            if(talsaromain.playermode ){
               Vector3 scale=rtin.transform.parent.transform.lossyScale;
               rtin.transform.position=new Vector3((editablex+editablecx/2)*scale.x,(r.Height-30*progscale-editabley+6)*scale.y);
            }
            else{
               rtin.transform.position=new Vector3(editablex+editablecx/2,r.Height-30*progscale-editabley+6);
            }
            rtin.sizeDelta=new Vector2(200,editablecy-6);
            Dropdown drp=userdropdown.GetComponent<Dropdown>();
            drp.ClearOptions();
            drp.AddOptions(options);
            int nop=options.Count;
            // Selects the entry that equals the slot's current value, skipping the "(edit...)"
            // entry of the current language.
            for(t=0;t<nop;t++){
               if(options[t]==INTER.myiS._iSis[editableitem].values[editableitemvaluepos]){
                  if(options[t] != (language.newlang=="fr"?"(edition...)":"(edit...)")){
                     drp.SetValueWithoutNotify(t);
                     break;
                  }
               }
            }
            // No entry matched (t reached nop), so the current value is appended as an extra entry
            // and selected, which lets the dropdown show values outside the option list.
            if(t==nop){
               List<string> lss=new List<string>();
               lss.Add(INTER.myiS._iSis[editableitem].values[editableitemvaluepos]);
               drp.AddOptions(lss);
               drp.SetValueWithoutNotify(t);
            }
            userdropdown.SetActive(true);
            // Update calls Show on the dropdown on the next frame.
            pleasedpshow=1;
            
            editing=4;

            return;
         }
         // If the block has fewer values than the slot index, the input opens empty.
         if(INTER.myiS._iSis[editableitem].values.Count>editableitemvaluepos){
            text=INTER.myiS._iSis[editableitem].values[editableitemvaluepos];
            editsavevalue=text;
         }
      }
      {
         Rectangle r=display.screenrect;
         RectTransform rtin=uservalinput.GetComponent<RectTransform>();
         // The input is 10 px narrower and 6 px shorter than the slot, but at least 50 by 20; the
         // font is two thirds of the height, so a 30 px high input uses size 20.
         int cxin=editablecx-10;
         int cyin=editablecy-6;
         if(cxin<50) cxin=50;
         if(cyin<20) cyin=20;
         if(talsaromain.playermode ){
            Vector3 scale=rtin.transform.parent.transform.lossyScale;
            rtin.transform.position=new Vector3((editablex+editablecx/2)*scale.x,(r.Height-30*progscale-editabley+6)*scale.y);
            rtin.sizeDelta=new Vector2(cxin,cyin);
         }
         else{
            rtin.transform.position=new Vector3(editablex+editablecx/2,r.Height-30*progscale-editabley+6);
            rtin.sizeDelta=new Vector2(cxin,cyin);
         }
         uservalinput.SetActive(true);
         InputField ti=uservalinput.GetComponentInChildren<InputField>();
         ti.textComponent.fontSize=cyin*2/3;
         ti.text=text;
         ti.ActivateInputField();
         
         // Asks Update to refit the input to the laid-out slot width after 3 frames.
         editing=1;
         pleaseupdateedit=2;
         pleaseupdateeditcount=3;
      }
   }
   /// <summary>
   /// Only resets editable, so no slot counts as hovered until the next Update hover pass.
   /// </summary>
   void closeedit(int validate){
      editable=0;
   }
   /// <summary>
   /// Dropdown change handler. Picking the translated "(édition...)" entry switches the slot to
   /// free text; any other pick in dropdown mode writes the entry text into the program block and
   /// marks the program changed.
   /// </summary>
   public void optionvaluechange(){
      Dropdown d=userdropdown.GetComponentInChildren<Dropdown>();
      if(!d) return;
      Text t=d.GetComponentInChildren<Text>();
      if(!t) return;
      // editable is set to 2 because createedit reads it to choose the program-slot path, and
      // forceinputtext=true skips the dropdown branch.
      if(t.text==language.gettranslation("(édition...)")){
         closeedit(0);
         userdropdown.SetActive(false);
         editing=0;
         editable=2;
         createedit(true);
         return;
      }
      if(editing==4){
         
         changed++;
         INTER.myiS._iSis[editableitem].values[editableitemvaluepos]=t.text;
         display.pleaseinvalidate++;
         closeedit(0);
         userdropdown.SetActive(false);
      }
      userdropdown.SetActive(false);
      editing=0;
   }
   /// <summary>
   /// Per-keystroke handler. A palette edit (editable 1) writes into the template in iscratch.iSis
   /// without touching changed; a program edit (2) writes INTER.myiS._iSis and raises changed so
   /// the text view is rebuilt. Both ask for a refit 3 frames later because the slot width follows
   /// the text.
   /// </summary>
   public void editvaluechange(){
      InputField ti=uservalinput.GetComponentInChildren<InputField>();
      if(!ti) return;
      if(editable==1){
         iscratch.iSis[editableitem].values[editableitemvaluepos]=ti.text;
         display.pleaseinvalidate++;
         pleaseupdateedit=1;
         pleaseupdateeditcount=3;
      }
      else if(editable==2){
         changed++;
         INTER.myiS._iSis[editableitem].values[editableitemvaluepos]=ti.text;
         display.pleaseinvalidate++;
         pleaseupdateedit=2;
         pleaseupdateeditcount=3;
      }
   }
   /// <summary>
   /// End-of-edit handler. It does nothing while over is 1 or a touch is active, so it only closes
   /// the input on a plain end without those.
   /// </summary>
   public void editvalueenter(){
      if(over==1 || Input.touchCount>0) return;
      uservalinput.SetActive(false);
      editing=0;
      editable=0;
   }

   /// <summary>
   /// True when o2 is o1 or is reachable from o1 through after, after2 or after3; value slots are
   /// not followed. Used so a moving stack never snaps onto a block in its own chain.
   /// </summary>
   bool issamefamily(int o1,int o2){
      if(o1==-1 || o2==-1) return false;
      if(o1==o2) return true;
      if(INTER.myiS._iSis[o1].after!=-1 && issamefamily(INTER.myiS._iSis[o1].after,o2)) return true;
      if(INTER.myiS._iSis[o1].after2!=-1 && issamefamily(INTER.myiS._iSis[o1].after2,o2)) return true;
      if(INTER.myiS._iSis[o1].after3!=-1 && issamefamily(INTER.myiS._iSis[o1].after3,o2)) return true;
      return false;
   }
   /// <summary>
   /// Appends a copy of the dragged palette template (iscratch.iSis[dragingitem]) to the program at
   /// position (0,0). Each list field goes through display.clonelist before the add; the caller
   /// then links the new last entry and sets its real x and y.
   /// </summary>
   void addblocktoprog(int block){
      display.pleaseinvalidate++;
      changed++;
      if(helpaddblock){
         helpaddblock.SetActive(false);
      }
      if(helpmoveblock){
         helpmoveblock.SetActive(true);
      }
      int prevc=INTER.myiS._iSis.Count;
      iscratch._iSi t=iscratch.iSis[dragingitem];
      t.x=0;
      t.y=0;
      t.valuesblock=display.clonelist(t.valuesblock);
      t.values=display.clonelist(t.values);
      t.pcvalues=display.clonelist(t.pcvalues);
      t.isnum=display.clonelist(t.isnum);
      t.pccvalues=display.clonelist(t.pccvalues);
      t.varindex=display.clonelist(t.varindex);
      INTER.myiS._iSis.Add(t);
   }

   /// <summary>
   /// iS_load sets it to 10 when a loaded block or option index cannot be matched to a palette
   /// template.
   /// </summary>
   public static int postloadprocessrequired=0;
   /// <summary>
   /// Two jobs per physics step. The keys panel slides up 50 units per step to y=201 while the text
   /// input is open, and slides down to -401 and is deactivated otherwise. Then a queued key from
   /// OnB is delivered: caret and selection are restored while pleaseset counts down from 2, and at
   /// 0 the key is sent as a keyboard event, or "Enter" closes the input.
   /// </summary>
   void FixedUpdate()
   {
      if(editing==1 ){
         if(keys){
            keys.SetActive(true);
            // From -401 it passes 199 after 12 steps, reaches 249 on the 13th (still below 200
            // before the add), then snaps to 201.
            if(keys.transform.position.y<200)
               keys.transform.position=new Vector3(keys.transform.position.x,keys.transform.position.y+50,keys.transform.position.z);
            else keys.transform.position=new Vector3(keys.transform.position.x,201,keys.transform.position.z);
         }
      }
      else{
         if(keys){
            if(keys.transform.position.y>-400)
               keys.transform.position=new Vector3(keys.transform.position.x,keys.transform.position.y-50,keys.transform.position.z);
            else {
               keys.transform.position=new Vector3(keys.transform.position.x,-401,keys.transform.position.z);
               keys.SetActive(false);
            }
         }
      }
      InputField ti=null;
      if(uservalinput)  ti=uservalinput.GetComponentInChildren<InputField>();
      // Selection restore runs on each step while pleaseset is above 0; the key is injected only
      // on the step it reaches 0.
      if(pleaseset>0 && ti){
         ti.caretPosition=caretpos;
         ti.selectionAnchorPosition=ap;
         ti.selectionFocusPosition=fp;
         pleaseset--;
         if(pleaseset==0){
            if(pleaseaddstring!=""){
               // "Enter" is not typed; it closes the input, clears editing state and over, and
               // calls closeedit.
               if(pleaseaddstring=="Enter"){
                  uservalinput.SetActive(false);
                  editing=0;
                  editable=0;
                  over=0;
                  closeedit(1);
               }
               else ti.ProcessEvent(Event.KeyboardEvent(pleaseaddstring));
            }
            ti.ForceLabelUpdate();
         }
      }
      else{
         // When the pointer is not over (over 0) or a key was just clicked, the live caret and
         // selection are recorded so they can be put back after the next key button press.
         if(over==0 || clicked==1){
            clicked=0;
            if(ti){
               if(caretpos!=ti.caretPosition || ap!=ti.selectionAnchorPosition || fp!=ti.selectionFocusPosition){
                  caretpos=ti.caretPosition;
                  ap=ti.selectionAnchorPosition;
                  fp=ti.selectionFocusPosition;
               }
            }
         }
      }
   }

   /// <summary>
   /// Saved selection focus, anchor and caret positions of the text input, restored by FixedUpdate.
   /// </summary>
   int fp=0;
   int ap=0;
   int caretpos=0;
   int pleaseset=0;
   string pleaseaddstring;

   /// <summary>
   /// Builds one block's text from its parsed name parts. Type 1 parts add literal text; type 3
   /// value slots add the stored value, or the text of the block plugged in; type 4 slots add only
   /// a plugged-in block's text. Other part types add nothing. Example: parts "print(", slot 3, ")"
   /// with value "5" give "print(5)". Part index i is also used as the index into values and
   /// valuesblock.
   /// </summary>
   string blocktotext(int blk){
      string s="";
      List<iscratch._iSu> ls=new List<iscratch._iSu>();
      iscratch.iS_parseblockname(INTER.myiS._iSis[blk].name,ref ls);
      int n=ls.Count;
      for(int i=0;i<n;i++){
         switch(ls[i].type){
         case 1:
            s+=ls[i].str;
            break;
         case 3:{
            int vb=INTER.myiS._iSis[blk].valuesblock[i];
            if(vb==-1) s+=INTER.myiS._iSis[blk].values[i];
            else s+=blocktotext(vb);
            break;
         }
         case 4:{
            int vb=INTER.myiS._iSis[blk].valuesblock[i];
            if(vb!=-1) s+=blocktotext(vb);
            break;
         }
         default:
            break;
         }
      }
      return s;
   }
   /// <summary>
   /// At level 0 it emits every chain whose first block has no before, is not a value of another
   /// block and has type 1. At level&gt;0 it emits only the chain starting at start. Each block is
   /// one line with level tabs; the after2 body is emitted one level deeper, and a type 6 block
   /// adds "else:" followed by its after3 body. Example: a type 6 block with bodies A and B gives
   /// its text, "\tA", "else:", "\tB" on four lines.
   /// </summary>
   string topython(int level,int start){
      string s="";
      int b=0;
      int e=INTER.myiS._iSis.Count;
      if(level>0){
         b=start;
         e=start+1;
      }
      for(;b<e;b++){
         if(level>0 || (INTER.myiS._iSis[b].before==-1 && INTER.myiS._iSis[b].valueof==-1 && INTER.myiS._iSis[b].type==1)){
            int d=b;
            do{
               // Newlines separate blocks only once s is non-empty, so a nested call returns text
               // without a leading newline and the caller adds it.
               if(s.Length>0) s+="\n";
               for(int k=0;k<level;k++) s+="\t";
               s+=blocktotext(d);
               if(INTER.myiS._iSis[d].after2!=-1){
                  s+="\n";
                  s+=topython(level+1,INTER.myiS._iSis[d].after2);
               }
               if(INTER.myiS._iSis[d].type==6){
                  s+="\n";
                  for(int k=0;k<level;k++) s+="\t";
                  s+="else:";
               }
               if(INTER.myiS._iSis[d].after3!=-1){
                  s+="\n";
                  s+=topython(level+1,INTER.myiS._iSis[d].after3);
               }
               d=INTER.myiS._iSis[d].after;
            }while(d!=-1);
         }
      }
      return s;
   }
   /// <summary>
   /// The OK button shows only for a non-empty name that does not start with a digit and is not
   /// already a variable name; "2x" is refused, "x2" accepted if new.
   /// </summary>
   public void addavariablechanged(){
      if(variablename.text.Length==0 || (variablename.text[0]>='0' && variablename.text[0]<='9')){
         addavariableokbutton.SetActive(false);
         return;
      }
      int t;
      for(t=0;t<INTER.myiS._iVis.Count;t++){
         if(INTER.myiS._iVis[t].name==variablename.text) break;
      }
      if(t==INTER.myiS._iVis.Count){
         addavariableokbutton.SetActive(true);
         return;
      }
      addavariableokbutton.SetActive(false);
   }
   /// <summary>
   /// Adds the variable as numeric with value 0 and an empty string value.
   /// </summary>
   public void addaviableok(){
      addavariable.SetActive(false);
      iscratch._iVi vi=new iscratch._iVi();
      vi.name=variablename.text;
      vi.svalue="";
      vi.isnum=1;
      vi.value=0;
      INTER.myiS._iVis.Add(vi);
   }
   public void addaviablecancel(){
      addavariable.SetActive(false);
   }
   /// <summary>
   /// Same rule as adding; the current name counts as taken, so OK stays hidden until the name
   /// differs.
   /// </summary>
   public void editavariablechanged(){
      if(editvariablename.text.Length==0 || (editvariablename.text[0]>='0' && editvariablename.text[0]<='9')){
         editavariableokbutton.SetActive(false);
         return;
      }
      int t;
      for(t=0;t<INTER.myiS._iVis.Count;t++){
         if(INTER.myiS._iVis[t].name==editvariablename.text) break;
      }
      if(t==INTER.myiS._iVis.Count){
         editavariableokbutton.SetActive(true);
         return;
      }
      editavariableokbutton.SetActive(false);
   }
   /// <summary>
   /// Renames the first variable called oldname, then renames it in blocks: a block whose id equals
   /// 268435456 has values[1] replaced, and a block whose id, cast to int, is above 268435456 has
   /// its name replaced. If no variable matches, blocks are left alone. forcepaletteupdate is then
   /// set.
   /// </summary>
   void iS_renamevariable(ref iscratch._iS iS,string oldname,string newname){
      int n=iS._iVis.Count;
      int t;
      for(t=0;t<n;t++){
         if(iS._iVis[t].name==oldname){
            iscratch._iVi vi=iS._iVis[t];
            vi.name=newname;
            iS._iVis[t]=vi;
            break;
         }
      }
      if(t==n) return;
      n=iS._iSis.Count;
      for(t=0;t<n;t++){
         uint id=iS._iSis[t].id;
         if(id==268435456 && iS._iSis[t].values[1]==oldname){
            iS._iSis[t].values[1]=newname;
         }
         // The int cast makes ids of 2^31 or more negative, so they never match here.
         if((int)id>268435456 && iS._iSis[t].name==oldname){
            iscratch._iSi si=iS._iSis[t];
            si.name=newname;
            iS._iSis[t]=si;
         }
      }
      forcepaletteupdate=1;
   }
   /// <summary>
   /// Removes later repeats and keeps first occurrences in order; [3,5,3,7,5] becomes [3,5,7].
   /// </summary>
   void deldouble(ref List<int> list){
      for(int i=0;i<list.Count;i++){
         for(int j=list.Count-1;j>i;j--){
            if(list[i]==list[j]) list.RemoveAt(j);
         }
      }
   }
   /// <summary>
   /// Removes the variable, then deletes every block that refers to it by the same id rules as the
   /// rename. Matches are collected in ascending order and deleted from the highest index down, so
   /// earlier deletions never move an index still waiting.
   /// </summary>
   void iS_deletevariable(ref iscratch._iS iS,string name){
      int n=iS._iVis.Count;
      int t;
      for(t=0;t<n;t++){
         if(iS._iVis[t].name==name){
            iS._iVis.RemoveAt(t);
            break;
         }
      }
      if(t==n) return;
      List<int> todelete=new List<int>();
      n=iS._iSis.Count;
      for(t=0;t<n;t++){
         uint id=iS._iSis[t].id;
         if(id==268435456 && iS._iSis[t].values[1]==name) todelete.Add(t);
         if((int)id>268435456 && iS._iSis[t].name==name) todelete.Add(t);
      }
      for(t=todelete.Count;t>0;t--){
         iscratch.is_deleteblock(ref iS,todelete[t-1]);
      }
   }
   /// <summary>
   /// Delete button of the edit-variable panel; the palette is refreshed afterwards.
   /// </summary>
   public void editaviabledelete(){
      editavariable.SetActive(false);
      iS_deletevariable(ref INTER.myiS,oldvariablename.text);
      forcepaletteupdate=1;
   }
   public void editaviableok(){
      editavariable.SetActive(false);
      iS_renamevariable(ref INTER.myiS,oldvariablename.text,editvariablename.text);
   }
   public void editaviablecancel(){
      editavariable.SetActive(false);
   }

   /// <summary>
   /// On-screen key handler: refocuses the input and queues T for FixedUpdate, which restores the
   /// saved caret over two steps before sending the key. clicked=1 lets the next step record the
   /// caret even while over is 1.
   /// </summary>
   public void OnB(string T){
      
      uservalinput.GetComponentInChildren<InputField>().ActivateInputField();
      pleaseaddstring=T;
      pleaseset=2;
      clicked=1;
   }
   /// <summary>
   /// over is 1 between OnOver and OnEndOver; clicked marks a key button press for FixedUpdate.
   /// </summary>
   int over=0,clicked=0;
   public void OnOver(){
      over=1;
   }
   public void OnEndOver(){
      over=0;
   }
   /// <summary>
   /// 1 while ondownpeditor has fired without onuppeditor; while set, zoom, scroll start and the
   /// opening of new editors are skipped.
   /// </summary>
   int onpeditor=0;
   public void ondownpeditor(){
      onpeditor=1;
   }
   public void onuppeditor(){
      onpeditor=0;
   }
   /// <summary>
   /// Lines = newline count + 1: "" gives 1, "a\nb\n" gives 3.
   /// </summary>
   static int howmanylines(string s){
      int r=1;
      int f;
      do{
         f=s.IndexOf('\n');
         if(f>=0){
            r++;
            s=s.Substring(f+1);
         }
      }while(f>=0);
      return r;
   }
   /// <summary>
   /// Drops everything through the first newline; text without a newline is left as is.
   /// </summary>
   static void supfirstline(ref string s){
      int f=s.IndexOf('\n');
      if(f>=0){
         s=s.Substring(f+1);
      }
   }
   /// <summary>
   /// Line limit kept by cout.
   /// </summary>
   static int maxline=4;
   public TMP_InputField console;
   public static TMP_InputField sconsole;
   /// <summary>
   /// Replaces the text after the last newline with s. Split always returns at least one element,
   /// so an empty console just becomes s.
   /// </summary>
   public static void changelastline(string s){
      if(!sconsole) return;
      string[] lines=sconsole.text.Split('\n');
      lines[lines.Length-1]=s;
      sconsole.text="";
      for(int t=0;t<lines.Length;t++){
         if(t>0) sconsole.text+="\n";
         sconsole.text+=lines[t];
      }
   }
   /// <summary>
   /// 1 while an error box from couterr is open; its OK callback decrements it, so errors do not
   /// stack boxes.
   /// </summary>
   static int inmsg=0;
   /// <summary>
   /// Reports an error. If MB has an ipython component, execution is stopped and the one-based line
   /// (currentexecutedline+1) is appended; outside the Python editor a message box is shown, inside
   /// it the text goes to the console and the line is highlighted. Otherwise the lexer error
   /// position is used to append a snippet of the source.
   /// </summary>
   public static void couterr(MonoBehaviour MB,string s){
      if(MB){
         ipython ipy=MB.GetComponent<ipython>();
         if(ipy){
            ipy.stop();
            int l=ipy.machine.environment.currentexecutedline+1;
            s+="{ERR, line"+l.ToString()+"}";
            if(!talsaromain.inpythonedit){
               if(MB && inmsg==0){
                  inmsg++;
                  EasyMessageBox.Show(s,null,MB.GetComponent<msystem>().displayname,null,false,null,"OK",delegate {
                           inmsg--;
                        },null,null,null,null,null,null,null,null,false,null,null);   
               }
            }
            else{
               sconsole.text+=s;
               InGameCodeEditor.CodeEditor.pleasehighlightline=l-1;
            }
            return;
         }
      }
      // Snippet: up to 10 characters before gerrpos, "{ERR}", then text from gerrpos. With gerrpos
      // 25 in a 40-character source, pos becomes 15, characters 15–24 come first, then {ERR} and
      // the remaining 15. With gerrpos of 10 or less no preceding text is taken.
      int pos=PythonSharp.Compiler.Lexer.gerrpos;
      if(pos!=-1){
         int len=0;
         if(pos>10){
            len=10;
         }
         else{
            len=0;
         }
         pos-=len;
         string suberr=PythonSharp.Compiler.Lexer.tobecompiled.Substring(pos,len);
         suberr+="{ERR}";
         int totlen=PythonSharp.Compiler.Lexer.tobecompiled.Length;
         if(PythonSharp.Compiler.Lexer.gerrpos<totlen){
            if(PythonSharp.Compiler.Lexer.gerrpos-totlen<10){
               if(PythonSharp.Compiler.Lexer.tobecompiled.Length>PythonSharp.Compiler.Lexer.gerrpos){
                  suberr+=PythonSharp.Compiler.Lexer.tobecompiled.Substring(PythonSharp.Compiler.Lexer.gerrpos);
               }
            }
            else{
               suberr+=PythonSharp.Compiler.Lexer.tobecompiled.Substring(PythonSharp.Compiler.Lexer.gerrpos,10);
            }
         }
         s+=" : "+suberr;
      }
      if(!talsaromain.inpythonedit){
         if(MB && inmsg==0){
            inmsg++;
            EasyMessageBox.Show(s,null,MB.GetComponent<msystem>().displayname,null,false,null,"OK",delegate {
                     inmsg--;
                  },null,null,null,null,null,null,null,null,false,null,null);   
         }
      }
      else{
         sconsole.text+=s;
      }
   }
   /// <summary>
   /// Appends s and removes leading lines until at most maxline remain; a 6-line result loses its
   /// first two lines.
   /// </summary>
   public static void cout(string s){
      if(!sconsole) return;
      sconsole.text+=s;
      for(int h=howmanylines(sconsole.text);h>maxline;h--){
         string t=sconsole.text;
         supfirstline(ref t);
         sconsole.text=t;
      }
   }

   /// <summary>
   /// Writes len1*len2/2 UTF-16 characters, low byte first. ("ISCRATCH",16,1) writes 8 characters
   /// in 16 bytes; writestring passes (sizeof(char), Length), giving Length characters. It returns
   /// len2, which callers compare with 1.
   /// </summary>
   static int fwrite(string s, int len1, int len2, ref List<byte> f){
      for(int t=0;t<len1*len2/2;t++){
         ushort c=(ushort)s[t];
         f.Add((byte)(c&255));
         f.Add((byte)(c>>8));
      }
      return len2;
   }

   /// <summary>
   /// Reads len1*len2/2 characters, two bytes each, advancing pos; readstring passes (length*2, 1)
   /// to read length characters.
   /// </summary>
   static int fread(ref string s, int len1, int len2, List<byte> f,ref int pos){
      s="";
      for(int t=0;t<len1*len2/2;t++){
         ushort c=f[pos++];
         c |= (ushort)(f[pos++]<<8);
         s+=((char)c).ToString();
      }

      return len2;
   }
   /// <summary>
   /// Length-prefixed string: a 4-byte character count, then the characters. "ab" is 02 00 00 00 61
   /// 00 62 00; an empty string writes only the count.
   /// </summary>
   static int writestring(ref List<byte> f,string s){
      uint u=(uint)s.Length;
      int t=fwrite(u,  4,1,ref f);
      if(t<0) return t;
      if(u>0){
         t=fwrite(s, sizeof(char),s.Length,ref f);
         if(t<0) return t;
      }
      return 0;
   }
   /// <summary>
   /// On a zero length s is not assigned, so callers set it to "" first.
   /// </summary>
   static int readstring(List<byte> f, ref int pos,ref string s){
      uint u=0;
      int t=fread(ref u, 4,1,f,ref pos);
      if(t<0) return t;
      if(u>0){
         t=fread(ref s, (int)(u*2),1,f,ref pos);
         if(t<0) return t;
      }
      return 0;
   }

   /// <summary>
   /// Writes the value's 4 bytes in BitConverter's machine byte order; the matching fread uses the
   /// same order.
   /// </summary>
   static int fwrite(uint u, int len1, int len2, ref List<byte> f){
      byte [] b=new byte[4];
      b=System.BitConverter.GetBytes(u);
      for(int t=0;t<4;t++) f.Add(b[t]);
      return len2;
   }
   /// <summary>
   /// Reads 4 bytes at pos into a uint and advances pos by 4.
   /// </summary>
   static int fread(ref uint u, int len1, int len2, List<byte> f,ref int pos){
      byte [] b=new byte[4];
      for(int t=0;t<4;t++) b[t]=f[pos++];
      u=System.BitConverter.ToUInt32(b,0);
      return len2;
   }
   /// <summary>
   /// If the list ends early, each failed read leaves that byte at 0 while pos still advances,
   /// since pos++ runs before the indexer.
   /// </summary>
   static int fread(ref int u, int len1, int len2, List<byte> f,ref int pos){
      byte [] b=new byte[4];
      for(int t=0;t<4;t++){
         try{
            b[t]=f[pos++];
         }
         catch(System.Exception){
         }
      }
      u=System.BitConverter.ToInt32(b,0);
      return len2;
   }
   static int fwrite(int u, int len1, int len2, ref List<byte> f){
      byte [] b=new byte[4];
      b=System.BitConverter.GetBytes(u);
      for(int t=0;t<4;t++) f.Add(b[t]);
      return len2;
   }

   /// <summary>
   /// Maps a block index to its position inside the saved subset so saved links are relative to the
   /// subset. A null map or negative index passes through; an index outside the subset logs and
   /// gives -1. Example: subset [7,9,12] maps 9 to 1 and 4 to -1.
   /// </summary>
   static int getmap(List<int> maplist, int i){
      if(maplist==null || i<0) return i;
      for(int t=0;t<maplist.Count;t++){
         if(maplist[t]==i) return t;
      }
      Debug.Log("map error, can't find block "+i);
      return -1;
   }
   /// <summary>
   /// Layout: "ISCRATCH" (16 bytes), version, variable count, block count, variable names, then per
   /// block its id, for some ids its name, colours, type and category, then before, beforearea,
   /// after, after2, after3, valueof, posvalueof, x, y, value count and for each value its text,
   /// option index and valuesblock. Links go through getmap. The bytes become lowercase hex, two
   /// digits each. It returns 0, or a negative code naming the failing field.
   /// </summary>
   public static int iS_save(ref iscratch._iS  iS,ref string sout,List<int> saveonlythis=null){
      List<byte> lb=new List<byte>();
      if(fwrite("ISCRATCH", 16,1,ref lb)!=1) return -2;
      uint v=FILEVERSION;
      if(fwrite(v,4,1,ref lb)!=1) return -3;
      // A subset save writes no variables, so the load in the duplicate path adds no variables.
      int cvit=(saveonlythis!=null || iS._iVis==null)?0:iS._iVis.Count;
      int citi=(saveonlythis!=null)?saveonlythis.Count:((iS._iSis==null)?0:iS._iSis.Count);
      if(fwrite(cvit,     4,1,ref lb)!=1) return -4;
      if(fwrite(citi,    4,1,ref lb)!=1) return -5;
      int t;
      for(t=0;t<cvit;t++){
        if(writestring(ref lb,iS._iVis[t].name) < 0) return -6;
      }
      int f;
      for(f=0;f<citi;f++){
         if(saveonlythis==null) t=f;
         else t=saveonlythis[f];
         List<iscratch._iSu> ls=new List<iscratch._iSu>();
         iscratch.iS_parseblockname(iS._iSis[t].name,ref ls);
         // The <101 layout puts the name before the id; with FILEVERSION at 103 the name is
         // written only inside the id range below.
         if(FILEVERSION<101 ){
            if(writestring(ref lb,iS._iSis[t].name) < 0) return -7;      
         } 
         if(fwrite(iS._iSis[t].id,4,1,ref lb) !=1) return -8;
         int dontsavename=1;
         // Name, colours, type and category are saved only for ids in [268435456, 805306368);
         // other blocks get them back on load from the palette template with the same id.
         if(FILEVERSION>=102 && iS._iSis[t].id >= 268435456 && iS._iSis[t].id<805306368 ){
            if(writestring(ref lb,iS._iSis[t].name) < 0) return -108;
            dontsavename=0;
         }
         if(FILEVERSION<101 || dontsavename==0){
            if(fwrite(iS._iSis[t].pcolor,4,1,ref lb) !=1) return -9;
            if(fwrite(iS._iSis[t].fcolor,4,1,ref lb) !=1) return -10;
            if(fwrite(iS._iSis[t].type,4,1,ref lb) !=1) return -11;
            if(fwrite(iS._iSis[t].cat,4,1,ref lb) !=1) return -12;
         }
         if(fwrite(getmap(saveonlythis,iS._iSis[t].before),4,1,ref lb) !=1) return -13;
         if(fwrite(iS._iSis[t].beforearea,4,1,ref lb) !=1) return -14;
         if(fwrite(getmap(saveonlythis,iS._iSis[t].after),4,1,ref lb) !=1) return -15;
         if(fwrite(getmap(saveonlythis,iS._iSis[t].after2),4,1,ref lb) !=1) return -16;
         if(fwrite(getmap(saveonlythis,iS._iSis[t].after3),4,1,ref lb) !=1) return -17;
         if(fwrite(getmap(saveonlythis,iS._iSis[t].valueof),4,1,ref lb) !=1) return -18;
         if(fwrite(iS._iSis[t].posvalueof,4,1,ref lb) !=1) return -19;
         if(fwrite(iS._iSis[t].x,4,1,ref lb) !=1) return -20;
         if(fwrite(iS._iSis[t].y,4,1,ref lb) !=1) return -21;
         int cif=iS._iSis[t].values.Count;
         if(fwrite(cif,4,1,ref lb) !=1) return -22;
         for(int i=0;i<cif;i++){
            string s=iS._iSis[t].values[i];
            if(writestring(ref lb,s) < 0) return -23;
            if(v>=103){
               int option=-1;
               // Option index: the value's position in that part's ';'-separated options, or -1
               // for an empty value, no options or no match. With options "up;down" and value
               // "down" it is 1. iS_load uses it to take the entry from the current template's
               // list.
               if(s.Length>0 && ls[i].options!=null && ls[i].options.Length>0){
                  string[] Sarr=ls[i].options.Split(';');
                  for(int j=0;j<Sarr.Length;j++){
                     if(Sarr[j]==s){
                        option=j;
                        break;
                     }
                  }
               }
               if(fwrite(option,4,1,ref lb)!=1) return -123;
            }
            if(fwrite(getmap(saveonlythis,iS._iSis[t].valuesblock[i]),4,1,ref lb) !=1) return -24;
         }
      }
      sout="";
      // Hex encoding: byte 0x0A becomes "0a", so the result is twice the byte count.
      for(f=0;f<lb.Count;f++)
         sout+=lb[f].ToString("x2");
      return 0;
   }
   /// <summary>
   /// Fixes option values that match none of their part's options. When o is given, the template
   /// with the same id is found, language.newlang is toggled between "fr" and "en" and templates
   /// rebuilt, the value is looked up in the other language's options and replaced by the entry at
   /// the same index in the current language; then the language is restored and templates rebuilt
   /// again. Example: current "a;b", other "x;y", value "y" becomes "b".
   /// </summary>
   public static void iS_fixoptions(ref iscratch._iS iS,GameObject o){
      for(int t=0;t<iS._iSis.Count;t++){
         List<iscratch._iSu> ls=new List<iscratch._iSu>();
         iscratch.iS_parseblockname(iS._iSis[t].name,ref ls);
         for(int i=0;i<ls.Count;i++){
            if(ls[i].options!=null && ls[i].options.Length>0 && iS._iSis[t].values.Count>i && iS._iSis[t].values[i]!=null && iS._iSis[t].values[i].Length>0){
               string[] Sarr=ls[i].options.Split(';');
               int j=0;
               for(;j<Sarr.Length;j++){
                  if(Sarr[j]==iS._iSis[t].values[i]) break;
               }
               if(j==Sarr.Length && o){ //we have to retranslate !
                  int m=-1;
                  for(int k=0;k<iscratch.iSis.Count;k++){
                     if(iscratch.iSis[k].id==iS._iSis[t].id){
                        m=k;
                        break;
                     }
                  }
                  if(m>=0){
                     // okS is taken before the toggle, so it holds the current-language name; nkS
                     // below holds the other language's name.
                     string okS=iscratch.iSis[m].name;
                     
                     string ol=language.newlang;
                     if(language.newlang=="fr"){
                        language.newlang="en";
                     }
                     else{
                        language.newlang="fr";
                     }
                     talsaromain.initblockandcats(o);
                     string nkS=iscratch.iSis[m].name;
                     List<iscratch._iSu> nls=new List<iscratch._iSu>();
                     iscratch.iS_parseblockname(nkS,ref nls);
                     List<iscratch._iSu> ols=new List<iscratch._iSu>();
                     iscratch.iS_parseblockname(okS,ref ols);
                     // Mapping happens only when both names parse into the same number of parts
                     // and part i exists in both.
                     if(nls.Count==ols.Count && nls.Count>i){
                        if(nls[i].options!=null && nls[i].options.Length>0){
                           string[] n=nls[i].options.Split(';');
                           string[] o2=ols[i].options.Split(';');
                           for(j=0;j<n.Length;j++){
                              if(n[j]==iS._iSis[t].values[i]){
                                 iS._iSis[t].values[i]=o2[j];
                              }
                           }
                           
                        }
                     }
                     language.newlang=ol;
                     talsaromain.initblockandcats(o);
                  }
               }
            }
         }
      }
   }
   /// <summary>
   /// Decodes hex into bytes, checks the header and appends the variables and blocks to the lists
   /// already in iS without clearing them. merge is added to every non-negative link, so loading
   /// after curcount existing blocks keeps the new blocks linked among themselves. It returns 0 or
   /// a negative code for the step that failed.
   /// </summary>
   public static int iS_load(GameObject o,ref iscratch._iS iS,string sin,int merge=0){
      // Templates are rebuilt first when o is given, because blocks without a stored name are
      // filled from iscratch.iSis by id.
      if(o) talsaromain.initblockandcats(o);
      changed++;
      int pos=0;
      List<byte> lb=new List<byte>();
      // Two hex digits per byte; an odd trailing digit is ignored.
      for(int k=0;k<sin.Length/2;k++){
         byte b=System.Convert.ToByte(sin.Substring(k*2,2),16);
         lb.Add(b);
      }
      string ss="";
      if(fread(ref ss, 16,1,lb,ref pos)!=1) return -2;
      if(ss!="ISCRATCH") return -3;
      uint lv=0;
      if(fread(ref lv, 4,1,lb,ref pos)!=1) return -4;
      uint nbv=0;
      uint nbb=0;
      if(fread(ref nbv, 4,1,lb,ref pos)!=1) return -5;
      if(fread(ref nbb, 4,1,lb,ref pos)!=1) return -6;
      
      uint t;
      for(t=0;t<nbv;t++){
        iscratch._iVi lvit=new iscratch._iVi();
        lvit.name="";
        if(readstring(lb,ref pos, ref lvit.name) < 0) return -7;
        lvit.svalue="";
        lvit.isnum=1;
        lvit.value=0;
        iS._iVis.Add(lvit);
      }
      for(t=0;t<nbb;t++){
         // Every field gets a default first, so fields not in the saved layout start from known
         // values.
         iscratch._iSi lsit=new iscratch._iSi();
         lsit.id=0;
         lsit.name="";
         lsit.pcolor=0;
         lsit.fcolor=0;
         lsit.type=0;
         lsit.cat=-1;
         lsit.before=-1;
         lsit.beforearea=0;
         lsit.after=-1;
         lsit.after2=-1;
         lsit.after3=-1;
         lsit.valueof=-1;
         lsit.posvalueof=-1;
         lsit.x=0;
         lsit.y=0;
         lsit.values=new List<string>();
         lsit.valuesblock=new List<int>();
         lsit.valueoflevel=-1;
         lsit.enclosedlevel=-1;
         lsit.cx=0;
         lsit.cy=0;
         lsit.area2x=0;
         lsit.area2y=0;
         lsit.area3x=0;
         lsit.area3y=0;
         lsit.dontdraw=0;
         lsit.preview=0;
         lsit.stat=0;
         lsit.next=0;
         lsit.time=0;
         lsit.curtime=0;
         lsit.pcvalues=new List<double>();
         lsit.isnum=new List<int>();
         lsit.pccvalues=new List<int>();
         lsit.varindex=new List<int>();
         lsit.obj=null;
         lsit.cat=-1;
         lsit.pcolor=0;
         lsit.fcolor=0;
         lsit.id=0;
         lsit.extradata=0;
         lsit.extrastatus=0;
         if(lv<101 && readstring(lb,ref pos, ref lsit.name) < 0) return -8;
         if(fread(ref lsit.id,4,1,lb,ref pos) !=1) return -9;
         int dontreadname=1;
         // Same id range as in iS_save: the name was stored. Ids from 536870912 up within that
         // range also set postloadprocessrequired.
         if(lv>=102 && lsit.id >= 268435456 && lsit.id<805306368){
            if(lsit.id>=536870912) postloadprocessrequired=10;
            dontreadname=0;
            if(readstring(lb,ref pos, ref lsit.name)<0) return -108;
         }
         // For version 101 or later without a stored name, name, colours, type and category come
         // from the template with the same id; if none exists, the name stays "" and
         // postloadprocessrequired is set.
         if(lv>=101 && dontreadname==1){
            int findit;
            for(findit=0;findit<iscratch.iSis.Count;findit++){
               if(iscratch.iSis[findit].id==lsit.id){
                  break;
               }
            }
            if(findit<iscratch.iSis.Count){
               lsit.name=iscratch.iSis[findit].name;
               lsit.pcolor=iscratch.iSis[findit].pcolor;
               lsit.fcolor=iscratch.iSis[findit].fcolor;
               lsit.type=iscratch.iSis[findit].type;
               lsit.cat=iscratch.iSis[findit].cat;
            }
            else postloadprocessrequired=10;
         }
         else{
            if(fread(ref lsit.pcolor,4,1,lb,ref pos) !=1) return -10;
            if(fread(ref lsit.fcolor,4,1,lb,ref pos) !=1) return -11;
            if(fread(ref lsit.type,4,1,lb,ref pos) !=1) return -12;
            if(fread(ref lsit.cat,4,1,lb,ref pos) !=1) return -13;
         }
         if(fread(ref lsit.before,4,1,lb,ref pos) !=1) return -14;
         // With merge 10 a saved after of 2 becomes 12, while -1 stays -1.
         if(lsit.before>=0) lsit.before+=merge;
         if(fread(ref lsit.beforearea,4,1,lb,ref pos) !=1) return -15;
         if(fread(ref lsit.after,4,1,lb,ref pos) !=1) return -16;
         if(lsit.after>=0) lsit.after+=merge;
         if(fread(ref lsit.after2,4,1,lb,ref pos) !=1) return -17;
         if(lsit.after2>=0) lsit.after2+=merge;
         if(fread(ref lsit.after3,4,1,lb,ref pos) !=1) return -18;
         if(lsit.after3>=0) lsit.after3+=merge;
         if(fread(ref lsit.valueof,4,1,lb,ref pos) !=1) return -19;
         if(lsit.valueof>=0) lsit.valueof+=merge;
         if(fread(ref lsit.posvalueof,4,1,lb,ref pos) !=1) return -20;
         if(fread(ref lsit.x,4,1,lb,ref pos) !=1) return -21;
         if(fread(ref lsit.y,4,1,lb,ref pos) !=1) return -22;
         int nbs=0;
         if(fread(ref nbs, 4,1,lb,ref pos)!=1) return -23;
         for(int s=0;s<nbs;s++){
            string ls="";
            if(readstring(lb, ref pos, ref ls) < 0) return -24;
            // From version 103 each value is followed by an option index. For ids below 268435456
            // or in [536870912, 805306368) an index of 0 or more replaces the text with that entry
            // of the matching template's options. If the template has no options there or the
            // index is too large, the saved text is kept.
            if(lv>=103){
               int f = -1;
               if(fread(ref f, 4,1,lb,ref pos)!=1) return -123;
               if(f>=0){
                  if(lsit.id < 268435456 || (lsit.id >= 536870912 && lsit.id < 805306368)){
                     int q;
                     for(q=0;q<iscratch.iSis.Count;q++){
                        if(iscratch.iSis[q].id==lsit.id){
                           List<iscratch._iSu> ls2=new List<iscratch._iSu>();
                           iscratch.iS_parseblockname(iscratch.iSis[q].name,ref ls2);
                           if(ls2.Count>s && ls2[s].options!=null && ls2[s].options.Length>0){
                              string[] Sarr2=ls2[s].options.Split(';');
                              if(Sarr2.Length>f)
                                 ls=Sarr2[f];
                              else{
                                 break;
                              }
                           }
                           else{
                              break;
                           }
                           break;
                        }
                     }
                     // No template with this id: the value becomes "#$#posoption=" plus the index,
                     // and postloadprocessrequired is set.
                     if(q==iscratch.iSis.Count){
                        ls="#$#posoption="+f;
                        postloadprocessrequired=10;

                     }
                  }
               }
            }
            lsit.values.Add(ls);
            int vb=0;
            if(fread(ref vb, 4,1,lb,ref pos)!=1) return -25;
            if(vb>=0) vb+=merge;
            lsit.valuesblock.Add(vb);
         }
         lsit.lastdebuginfos="";
         lsit.screenpos=new UnityEngine.Rect();
         // Text colour is derived from the fill colour, not read from the data.
         lsit.textcolor=iscratch.gettextcolorfromfillcolor(lsit.fcolor);
         iS._iSis.Add(lsit);
      }
      // Any link at or beyond the final block count is reset to -1, so block data referring past
      // the loaded blocks does not index outside the list.
      for(int i=0;i<iS._iSis.Count;i++){
         bool fixlink=false;
         iscratch._iSi temp=iS._iSis[i];
         if(temp.after>=iS._iSis.Count){
            fixlink=true;
            temp.after=-1;
         }
         if(temp.after2>=iS._iSis.Count){
            fixlink=true;
            temp.after2=-1;
         }
         if(temp.after3>=iS._iSis.Count){
            fixlink=true;
            temp.after3=-1;
         }
         if(temp.before>=iS._iSis.Count){
            fixlink=true;
            temp.before=-1;
         }
         if(temp.valueof>=iS._iSis.Count){
            fixlink=true;
            temp.valueof=-1;
         }
         if(fixlink)
            iS._iSis[i]=temp;
      }
      return 0;
   }
   /// <summary>
   /// Set by createedit; Update opens the dropdown list one frame later.
   /// </summary>
   int pleasedpshow=0;
   public GameObject arrowpal;
   int G=0;
   public InGameCodeEditor.CodeEditor codeeditor;
   /// <summary>
   /// Per-frame driver. In order: running indicators, text regeneration when changed, zoom,
   /// deferred refits of the inline editors, pointer flip to top-origin, scrolling, then hover and
   /// snap detection, mouse press, mouse release, and a final cancel of any drag or move whose
   /// button is no longer held.
   /// </summary>
   void Update(){
      if(pleasedpshow>0){
         pleasedpshow=0;
         userdropdown.GetComponent<Dropdown>().Show();
      }
      // While anything runs, the code editor is read-only unless exactly one object is selected
      // and it has no running program.
      if(talsaromain.globalrun){
         running.SetActive(true);
         notrunning.SetActive(false);
         if(talsaromain.selectedObjects.Count==1){
            progrunning.transform.parent.gameObject.SetActive(true);
            prognotrunning.transform.parent.gameObject.SetActive(true);
            if(talsaromain.hasruningprogram(talsaromain.selectedObjects[0])>0){
               if(codeeditor) codeeditor.InputField.readOnly=true;
               progrunning.SetActive(true);
               prognotrunning.SetActive(false);
               
            }
            else{
               if(codeeditor) codeeditor.InputField.readOnly=false;
               progrunning.SetActive(false);
               prognotrunning.SetActive(true);
            }
         }
         else{
            if(codeeditor) codeeditor.InputField.readOnly=true;
            progrunning.transform.parent.gameObject.SetActive(false);
            prognotrunning.transform.parent.gameObject.SetActive(false);
         }
      }
      else{
         if(codeeditor) codeeditor.InputField.readOnly=false;
         running.SetActive(false);
         notrunning.SetActive(true);
         progrunning.transform.parent.gameObject.SetActive(false);
         prognotrunning.transform.parent.gameObject.SetActive(false);
      }
      if(INTER==null) return;
      // Rebuilds the editor text from the blocks. disablescriptwarning is set first so
      // onmodifyscript can tell this from a user edit, and the result is kept in lastprog for
      // oncancel.
      if(changed>0){
         if(codeeditor){
            disablescriptwarning=1;
            codeeditor.InputField.text=topython(0,-1);
            lastprog=codeeditor.InputField.text;
         }
         changed=0;
      }

      // The wheel reads as 0 while the editor is disabled or a file dialog is open.
      float wheel=(disable || FileBrowser.indialog)?0:Input.GetAxis("Mouse ScrollWheel");

      // Zoom is allowed only with no inline editor, onpeditor clear and tuto.tutostat at 0.
      if(editing==0 && onpeditor==0 && tuto.tutostat==0){
         float z=0;
         if(wheel!=0){
            z+=wheel;
            display.pleaseinvalidate++;
            if(helpzoom) helpzoom.SetActive(false);
         }
         // Pinch: the change in finger distance divided by 100 and clamped to ±0.1. Fingers moving
         // from 300 to 280 apart give 0.2, clamped to 0.1.
         if(!disable && !FileBrowser.indialog && Input.touchCount==2 ){
            Touch tz0 = Input.GetTouch(0);
            Touch tz1 = Input.GetTouch(1);
            Vector2 tz0PreviousPosition = tz0.position - tz0.deltaPosition;
            Vector2 tz1PreviousPosition = tz1.position - tz1.deltaPosition;
            float prevTouchDeltaMag = (tz0PreviousPosition - tz1PreviousPosition).magnitude;
            float touchDeltaMag = (tz0.position - tz1.position).magnitude;
            float deltaMagnitudeDiff = (prevTouchDeltaMag - touchDeltaMag) /100;
            if(deltaMagnitudeDiff>0.1) deltaMagnitudeDiff=0.1f;
            if(deltaMagnitudeDiff< -0.1) deltaMagnitudeDiff=-0.1f;
            z+=deltaMagnitudeDiff;
            display.pleaseinvalidate++;
            if(helpzoom) helpzoom.SetActive(false);
         }
         // The scale changes by a tenth of z, so a wheel step of 0.1 adds 0.01; the result is
         // clamped to 0.1..2 and copied to progscale.
         palettescale+=z/10;
         if(palettescale<0.1) palettescale=0.1f;
         if(palettescale>2) palettescale=2;
         progscale=palettescale;
      }
      if(pleaseupdateeditcount>0){pleaseupdateeditcount--;}
      else{
         // Palette slot refit: width from the laid-out editcx times palettescale; the position
         // uses the same top-to-bottom flip as createedit.
         if(pleaseupdateedit==1){
            pleaseupdateedit=0;
            int citi=piPis.Count;
            for(int t=0;t<citi;t++){
               if((long)piPis[t].index==editableitem && piPis[t].iSus.Count>editableitemvaluepos){
                  editablecx=(int)(piPis[t].iSus[editableitemvaluepos].editcx*palettescale);
                  RectTransform rtin=uservalinput.GetComponent<RectTransform>();
                  rtin.sizeDelta=new Vector2(editablecx-10,editablecy-6);
                  Rectangle r=display.screenrect;
                  rtin.transform.position=new Vector3(editablex+editablecx/2,r.Height-30*progscale-editabley+6*progscale);
               }
            }
         }
         // Program slot refit: width from editcx times progscale, kept at least 50 by 20 like
         // createedit.
         if(pleaseupdateedit==2){
            pleaseupdateedit=0;
            int citi=iPisP.Count;
            for(int t=0;t<citi;t++){
               if((long)iPisP[t].index==editableitem && iPisP[t].iSus.Count>editableitemvaluepos){
                  editablecx=(int)(iPisP[t].iSus[editableitemvaluepos].editcx*progscale);
                  RectTransform rtin=uservalinput.GetComponent<RectTransform>();
                  int cxin=editablecx-6;
                  int cyin=editablecy-10;
                  if(cxin<50) cxin=50;
                  if(cyin<20) cyin=20;
                  rtin.sizeDelta=new Vector2(cxin,cyin);
                  Rectangle r=display.screenrect;
                  rtin.transform.position=new Vector3(editablex+editablecx/2,r.Height-30*progscale-editabley+6*progscale);
               }
            }
         }
      }
      // Same countdown and refit for the dropdown, without the minimum size.
      if(pleaseupdatedropdowncount>0){pleaseupdatedropdowncount--;}
      else{
         if(pleaseupdatedropdown==1){
            pleaseupdatedropdown=0;
            int citi=piPis.Count;
            for(int t=0;t<citi;t++){
               if((long)piPis[t].index==editableitem && piPis[t].iSus.Count>editableitemvaluepos){
                  editablecx=(int)(piPis[t].iSus[editableitemvaluepos].editcx*palettescale);
                  RectTransform rtin=userdropdown.GetComponent<RectTransform>();
                  rtin.sizeDelta=new Vector2(editablecx-10,editablecy-6);
                  Rectangle r=display.screenrect;
                  rtin.transform.position=new Vector3(editablex+editablecx/2,r.Height-30*progscale-editabley+6);
               }
            }
         }
         if(pleaseupdatedropdown==2){
            pleaseupdatedropdown=0;
            int citi=iPisP.Count;
            for(int t=0;t<citi;t++){
               if((long)iPisP[t].index==editableitem && iPisP[t].iSus.Count>editableitemvaluepos){
                  editablecx=(int)(iPisP[t].iSus[editableitemvaluepos].editcx*progscale);
                  RectTransform rtin=userdropdown.GetComponent<RectTransform>();
                  rtin.sizeDelta=new Vector2(editablecx-10,editablecy-6);
                  Rectangle r=display.screenrect;
                  rtin.transform.position=new Vector3(editablex+editablecx/2,r.Height-30*progscale-editabley+6);
               }
            }
         }
      }
      // y is flipped to count from the top like the layout. While disabled or in a dialog the
      // pointer is forced to (0,0), which the palette check below treats as no pointer.
      int x=(int)Input.mousePosition.x;
      int y=(int)(display.screenrect.Height-Input.mousePosition.y);
      if(disable || FileBrowser.indialog){
         x=0;
         y=0;
      }
      // Palette scroll follows the pointer while the button is held. Example: scrolly 340 and y
      // 250 give offset 90, then clamped to 0..maxpalettey-Bottom.
      if(scrollingpalette!=0 && lbuttondown!=0){
         Rectangle r=display.screenrect;
         offsetscrollpalettey=scrolly-y;
         if(offsetscrollpalettey<0) offsetscrollpalettey=0;
         if(offsetscrollpalettey+r.Bottom>maxpalettey)
            offsetscrollpalettey=maxpalettey-r.Bottom;
         display.pleaseinvalidate++;
      }
      else if((scrollingprogx!=0 || scrollingprogy!=0) && lbuttondown!=0){
         Rectangle r=display.screenrect;
         if(scrollingprogy!=0){
            offsetscrollprogy=scrollprogy-y;
            if(offsetscrollprogy<0) offsetscrollprogy=0;
            if(offsetscrollprogy+r.Bottom>maxprogy)
               offsetscrollprogy=maxprogy-r.Bottom;
         }
         if(scrollingprogx!=0){
            // The program area's visible width excludes the palette, so horizontal scroll is
            // clamped against Right - palw(Right).
            int clx=r.Right-display.palw(r.Right);
            offsetscrollprogx=scrollprogx-x;
            if(offsetscrollprogx<0) offsetscrollprogx=0;
            if(offsetscrollprogx+clx>maxprogx)
               offsetscrollprogx=maxprogx-clx;
         }
         display.pleaseinvalidate++;
      }
      else{
         // Palette rectangle in screen pixels: width from the zoomed Right passed through palw,
         // height from Bottom divided by the zoom.
         Rectangle pr=display.screenrect;
         pr.Right=(int)(pr.Right*palettescale);
         pr.Bottom=(int)(pr.Bottom/palettescale);
         pr.Right=display.palw(pr.Right);
         if((x!=0 || y!=0) && (pr.IsPointInRect(new Point(x,y)) || curselectedpaletteitem!=-1)){
            overpalette=1;
         }
         else overpalette=0;
         if(lastoverpalette!=overpalette){
            display.pleaseinvalidate++;
            lastoverpalette=overpalette;
         }
         // Blocks can be edited only when nothing runs: in player mode with connected clients,
         // while play mode is not running; otherwise while the program's runing flag is 0.
         bool blocksfree;
         if(talsaromain.playermode && talsaromain.multiuserclientconnected>0)
            blocksfree=!talsaromain.playmodeisrun;
         else blocksfree=INTER.myiS.runing==0;
         if(blocksfree){
            // Snap candidates and hover results are cleared on each frame and found again below.
            possiblelandingvalueprogitem=-1;
            possiblelandingvalueitem=-1;
            possiblelandingitem=-1;
            possiblelandingitemprog=-1;
            curselectedpalettecat=-1;
            curselectedui=-1;
            if(dragingitem!=-1){
               //look for connection
               if(iscratch.iSis[dragingitem].type==3){
                  Rectangle plr=display.screenrect;
                  int in1=iPisP.Count;
                  for(int xin1=0;xin1<in1;xin1++){
                     uint item=iPisP[xin1].index;
                     int in2=iPisP[xin1].iSus.Count;
                     for(int xin2=0;xin2<in2;xin2++){
                        if((iPisP[xin1].iSus[xin2].type==3) && (iPisP[xin1].iSus[xin2].options.Length==0)&& INTER.myiS._iSis[(int)item].valuesblock.Count>xin2 && INTER.myiS._iSis[(int)item].valuesblock[xin2]==-1){
                           int tx=(int)(iPisP[xin1].iSus[xin2].x);
                           int ty=(int)(iPisP[xin1].iSus[xin2].y);
                           if(dragx>=tx-100 && dragx<=tx+100 && dragy>=ty-100 && dragy<=ty+100){
                              possiblelandingvalueitem=(int)item;
                              possiblelandingvaluepositem=xin2;
                              possiblelandingitem=dragingitem;
                              possiblelandingx=tx-14;
                              possiblelandingy=ty;
                              xin1=in1;
                              break;
                           }
                        }
                     }
                  }
               }
               // Type 4 blocks snap into empty type 4 slots with the same 100-unit window; options
               // are not checked here.
               if(iscratch.iSis[dragingitem].type==4){
                  int in1=iPisP.Count;
                  for(int xin1=0;xin1<in1;xin1++){
                     uint item=iPisP[xin1].index;
                     int in2=iPisP[xin1].iSus.Count;
                     for(int xin2=0;xin2<in2;xin2++){
                        if(iPisP[xin1].iSus[xin2].type==4 && INTER.myiS._iSis[(int)item].valuesblock.Count>xin2 && INTER.myiS._iSis[(int)item].valuesblock[xin2]==-1){
                           int tx=(int)(iPisP[xin1].iSus[xin2].x);
                           int ty=(int)(iPisP[xin1].iSus[xin2].y);
                           if(dragx>=tx-100 && dragx<=tx+100 && dragy>=ty-100 && dragy<=ty+100){
                              
                              possiblelandingvalueitem=(int)item;
                              possiblelandingvaluepositem=xin2;
                              possiblelandingitem=dragingitem;
                              possiblelandingx=tx-14;
                              possiblelandingy=ty;
                              xin1=in1;
                              break;
                           }
                        }
                     }
                  }
               }
               // Stack-type blocks look for three anchors in layout order: the else area of a type
               // 6 with no after3, the bottom of a type 1, 2, 5, 6 or 8 block with no after, and
               // the inner area of a type 5, 6, 7 or 8 block with no after2. The drag x is shifted
               // by the palette width to match program coordinates.
               if(iscratch.iSis[dragingitem].type==2 || iscratch.iSis[dragingitem].type==5 || iscratch.iSis[dragingitem].type==6 || iscratch.iSis[dragingitem].type==7 || iscratch.iSis[dragingitem].type==8){
                  Rectangle plr=display.screenrect;
                  int in1=iPisP.Count;
                  for(int xin1=0;xin1<in1;xin1++){
                     uint item=iPisP[xin1].index;
                     if(INTER.myiS._iSis[(int)item].type==6 && INTER.myiS._iSis[(int)item].after3==-1){
                        int tx=iPisP[xin1].x;
                        int ty=iPisP[xin1].area3y;
                        if(dragx-display.palw(plr.Right)>=tx-100 && dragx-display.palw(plr.Right)<=tx+100 && dragy>=ty-100 && dragy<=ty+100){
                           possiblelandingbeforeitem=(int)item;
                           possiblelandingitem=dragingitem;
                           possiblelandingitemarea=3;
                           possiblelandingx=tx;
                           possiblelandingy=ty;
                           break;
                        }
                     }
                     if(INTER.myiS._iSis[(int)item].type==1 || INTER.myiS._iSis[(int)item].type==2 || INTER.myiS._iSis[(int)item].type==8 || INTER.myiS._iSis[(int)item].type==5 || INTER.myiS._iSis[(int)item].type==6){
                        if(INTER.myiS._iSis[(int)item].after==-1){
                           int tx=iPisP[xin1].x;
                           // cy-23+6 puts the attach point 17 units above the block's bottom edge.
                           int ty=iPisP[xin1].y+iPisP[xin1].cy-23+6;
                           if(dragx-display.palw(plr.Right)>=tx-100 && dragx-display.palw(plr.Right)<=tx+100 && dragy>=ty-100 && dragy<=ty+100){
                              possiblelandingbeforeitem=(int)item;
                              possiblelandingitem=dragingitem;
                              possiblelandingitemarea=1;
                              possiblelandingx=tx;
                              possiblelandingy=ty;
                              break;
                           }
                        }
                     }
                     if(INTER.myiS._iSis[(int)item].type==5 || INTER.myiS._iSis[(int)item].type==6 || INTER.myiS._iSis[(int)item].type==7 || INTER.myiS._iSis[(int)item].type==8){
                        if(INTER.myiS._iSis[(int)item].after2==-1){
                           int tx=iPisP[xin1].x;
                           int ty=iPisP[xin1].area2y;
                           if(dragx-display.palw(plr.Right)>=tx-100 && dragx-display.palw(plr.Right)<=tx+100 && dragy>=ty-100 && dragy<=ty+100){
                              possiblelandingbeforeitem=(int)item;
                              possiblelandingitem=dragingitem;
                              possiblelandingitemarea=2;
                              possiblelandingx=tx;
                              possiblelandingy=ty;
                              break;
                           }
                        }
                     }
                     
                  }
               }
               // Drag position = start + (pointer now - pointer at press), all in unscaled units.
               // Example: start (40,100), press at (80,200), pointer now (120,260) gives (80,160).
               // A redraw is requested only when it changes.
               int posdx=(int)((x)/(palettescale));
               int posdy=(int)((y)/(palettescale));
               if((dragx!=(dragxstart+posdx-dragmousex)) || (dragy!=(dragystart+posdy-dragmousey))){
                  dragx=dragxstart+posdx-dragmousex;
                  dragy=dragystart+posdy-dragmousey;
                  display.pleaseinvalidate++;
               }
            }
            else if(movingitem!=-1){
               //look for connection
               if(INTER.myiS._iSis[movingitem].type==3){
                  Rectangle plr=display.screenrect;
                  int in1=iPisP.Count;
                  for(int xin1=0;xin1<in1;xin1++){
                     uint item=iPisP[xin1].index;
                     if(movingitem==item) continue;
                     int in2=iPisP[xin1].iSus.Count;
                     for(int xin2=0;xin2<in2;xin2++){
                        if(iPisP[xin1].iSus[xin2].type==3 && (iPisP[xin1].iSus[xin2].options.Length==0) && INTER.myiS._iSis[(int)item].valuesblock.Count>xin2 && INTER.myiS._iSis[(int)item].valuesblock[xin2]==-1){
                           int tx=(int)(iPisP[xin1].iSus[xin2].x+(int)(offsetscrollprogx/progscale));
                           int ty=(int)(iPisP[xin1].iSus[xin2].y+(int)(offsetscrollprogy/progscale));
                           if(movex+display.palw(plr.Right)>= tx-100 && movex+display.palw(plr.Right)<=tx+100 && movey>=ty-100 && movey<=ty+100){
                              possiblelandingvalueprogitem=(int)item;
                              possiblelandingvaluepositem=xin2;
                              possiblelandingitem=movingitem;
                              possiblelandingxprog=tx-14;
                              possiblelandingyprog=ty;
                              xin1=in1;
                              break;
                           }
                        }
                     }
                  }
               }
               if(INTER.myiS._iSis[movingitem].type==4){
                  Rectangle plr=display.screenrect;
                  int in1=iPisP.Count;
                  for(int xin1=0;xin1<in1;xin1++){
                     uint item=iPisP[xin1].index;
                     if(movingitem==item) continue;
                     int in2=iPisP[xin1].iSus.Count;
                     for(int xin2=0;xin2<in2;xin2++){
                        if(iPisP[xin1].iSus[xin2].type==4 && INTER.myiS._iSis[(int)item].valuesblock.Count>xin2 && INTER.myiS._iSis[(int)item].valuesblock[xin2]==-1){
                           int tx=(int)(iPisP[xin1].iSus[xin2].x+(int)(offsetscrollprogx/progscale));
                           int ty=(int)(iPisP[xin1].iSus[xin2].y+(int)(offsetscrollprogy/progscale));
                           if(movex+display.palw(plr.Right)>= tx-100 && movex+display.palw(plr.Right)<=tx+100 && movey>=ty-100 && movey<=ty+100){
                              possiblelandingvalueprogitem=(int)item;
                              possiblelandingvaluepositem=xin2;
                              possiblelandingitem=movingitem;
                              possiblelandingxprog=tx-14;
                              possiblelandingyprog=ty;
                              xin1=in1;
                              break;
                           }
                        }
                     }
                  }
               }
               // Moving a stack block: blocks in its own chain are skipped, and a link that
               // already holds the moving block counts as free, so dropping it back where it was
               // is a valid landing.
               if(INTER.myiS._iSis[movingitem].type==2 || INTER.myiS._iSis[movingitem].type==5 || INTER.myiS._iSis[movingitem].type==6 || INTER.myiS._iSis[movingitem].type==7 || INTER.myiS._iSis[movingitem].type==8){
                  {
                     int in1=iPisP.Count;
                     for(int xin1=0;xin1<in1;xin1++){
                        uint item=iPisP[xin1].index;
                        if(issamefamily(movingitem,(int)item)) continue;
                        if(INTER.myiS._iSis[(int)item].type==1 || INTER.myiS._iSis[(int)item].type==2 || INTER.myiS._iSis[(int)item].type==8 || INTER.myiS._iSis[(int)item].type==5 || INTER.myiS._iSis[(int)item].type==6){
                           if(INTER.myiS._iSis[(int)item].after==-1 || INTER.myiS._iSis[(int)item].after==movingitem){
                              int tx=iPisP[xin1].x+(int)(offsetscrollprogx/progscale);
                              int ty=iPisP[xin1].y+iPisP[xin1].cy-23+6+(int)(offsetscrollprogy/progscale);
                              if(movex>=tx-100 && movex<=tx+100 && movey>=ty-100 && movey<=ty+100){
                                 possiblelandingitemarea=1;
                                 possiblelandingbeforeitemprog=(int)item;
                                 possiblelandingitemprog=movingitem;
                                 possiblelandingxprog=tx;
                                 possiblelandingyprog=ty;
                                 break;
                              }
                           }
                        }
                        if(INTER.myiS._iSis[(int)item].type==5 || INTER.myiS._iSis[(int)item].type==6 || INTER.myiS._iSis[(int)item].type==7 || INTER.myiS._iSis[(int)item].type==8){
                           if(INTER.myiS._iSis[(int)item].after2==-1 || INTER.myiS._iSis[(int)item].after2==movingitem){
                              int tx=iPisP[xin1].x+(int)(offsetscrollprogx/progscale);
                              int ty=iPisP[xin1].area2y+(int)(offsetscrollprogy/progscale);
                              if(movex>=tx-100 && movex<=tx+100 && movey>=ty-100 && movey<=ty+100){
                                 possiblelandingbeforeitemprog=(int)item;
                                 possiblelandingitemprog=movingitem;
                                 possiblelandingitemarea=2;
                                 possiblelandingx=tx;
                                 possiblelandingy=ty;
                                 break;
                              }
                           }
                        }
                        if(INTER.myiS._iSis[(int)item].type==6){
                           if(INTER.myiS._iSis[(int)item].after3==-1 || INTER.myiS._iSis[(int)item].after3==movingitem){
                              int tx=iPisP[xin1].x+(int)(offsetscrollprogx/progscale);
                              int ty=iPisP[xin1].area3y+(int)(offsetscrollprogy/progscale);
                              if(movex>=tx-100 && movex<=tx+100 && movey>=ty-100 && movey<=ty+100){
                                 possiblelandingbeforeitemprog=(int)item;
                                 possiblelandingitemprog=movingitem;
                                 possiblelandingitemarea=3;
                                 possiblelandingx=tx;
                                 possiblelandingy=ty;
                                 break;
                              }
                           }
                           if(INTER.myiS._iSis[(int)item].after3==-1 || INTER.myiS._iSis[(int)item].after3==movingitem){
                              int tx=iPisP[xin1].x+(int)(offsetscrollprogx/progscale);
                              int ty=iPisP[xin1].area3y+(int)(offsetscrollprogy/progscale);
                              if(movex>=tx-100 && movex<=tx+100 && movey>=ty-100 && movey<=ty+100){
                                 possiblelandingbeforeitemprog=(int)item;
                                 possiblelandingitemprog=movingitem;
                                 possiblelandingitemarea=3;
                                 possiblelandingx=tx;
                                 possiblelandingy=ty;
                                 break;
                              }
                           }
                        }
                     }
                  }
               }
               // Live move position, computed like the drag position but with progscale.
               int posmx=(int)((x)/(progscale));
               int posmy=(int)((y)/(progscale));

               if(movex!=(movexstart+posmx-movemousex) || movey!=(moveystart+posmy-movemousey)){
                  movex=movexstart+posmx-movemousex;
                  movey=moveystart+posmy-movemousey;
                  display.pleaseinvalidate++;
               }
               
            }
            else{
               // Hover mode: pointer converted to unscaled units. A category matches within half
               // its width either side of its x and its full height above or below its y; a UI
               // entry matches inside its rectangle.
               Rectangle r=display.screenrect;
               
               float tx=x;
               float ty=y;               
               tx/=(palettescale);
               ty/=(palettescale);
               int i=0,c;
               #region palette action

               if(tx < display.palw(r.Right)){
                  for(i=0,c=iscratch._iScs.Count;i<c;i++){
                     if(tx>=iscratch._iScs[i].x-(long)(iscratch._iScs[i].cx/2) && tx<=iscratch._iScs[i].x+(long)(iscratch._iScs[i].cx/2) 
                     && ty>=iscratch._iScs[i].y-(long)(iscratch._iScs[i].cy) && ty<=iscratch._iScs[i].y+(long)(iscratch._iScs[i].cy)){
                        curselectedpalettecat=i;
                        break;
                     }
                  }
                  c=iUis.Count;
                  for(i=0;i<c;i++){
                     if(tx>=iUis[i].x && tx<=iUis[i].x+iUis[i].cx && ty>=iUis[i].y && ty<=iUis[i].y+iUis[i].cy){
                        curselectedui=i;
                        break;
                     }
                  }
               }
               // Palette items are hit-tested while the pointer is in the palette, or when an item
               // was selected last frame, since curselectedpaletteitem was just reset to -1.
               c=piPis.Count;
               int pp=curselectedpaletteitem;
               int pcp=curselectedpaletteitem;
               curselectedpaletteitem=-1;
               G++;
               if(tx < display.palw(r.Right) || pp!=-1){
                  for(i=0;i<c;i++){
                     if(tx>=piPis[i].x && tx<=piPis[i].x+piPis[i].cx && ty>=piPis[i].y && ty<=piPis[i].y+piPis[i].cy){
                        curselectedpaletteitem=(int)piPis[i].index;
                        G++;
                        break;
                     }
                  }
               }
               #endregion
               // Slot detection runs only with the button up, so a press never changes the edit
               // target. For a palette hit, i still holds the matched index from the break above.
               if(lbuttondown==0){
                  if(curselectedpaletteitem!=pp) display.pleaseinvalidate++;
                  if(curselectedpaletteitem!=-1){
                     editable=0;
                     int ss=piPis[i].iSus.Count;
                     for(int j=0;j<ss;j++){
                        int cx=piPis[i].iSus[j].editx;
                        int cy=piPis[i].iSus[j].edity;
                        int ocx=(int)piPis[i].iSus[j].editcx;
                        int ocy=(int)piPis[i].iSus[j].editcy;
                        if(piPis[i].iSus[j].type==3 && tx>=cx && tx<=cx+ocx && ty>=cy && ty<=cy+ocy ){
                           editablex=(int)(cx*palettescale);
                           editabley=(int)(cy*palettescale);
                           editablecx=(int)(ocx*palettescale);
                           editablecy=(int)(ocy*palettescale);
                           editableitem=(int)piPis[i].index;
                           editableitemvaluepos=j;
                           editable=1;
                        }
                     }
                  }
                  else{
                     // Program hit-test: x is shifted into program coordinates. Among overlapping
                     // blocks the highest enclosedlevel wins, ties going to the higher
                     // valueoflevel, so an inner body block beats its container (0 over -1) and a
                     // plugged-in value beats its statement.
                     if(editing==0){
                        int cscp=curselectedprogitem;
                        curselectedprogitem=-1;
                        c=iPisP.Count;
                        tx-=display.palw(r.Right);
                        int bt=-2;
                        int bti=-2;
                        int bk=-1;
                        for(i=0;i<c;i++){
                           if(tx >= iPisP[i].x && tx <= iPisP[i].x+iPisP[i].cx && ty >= iPisP[i].y && ty <= iPisP[i].y+iPisP[i].cy){
                              int z=(int)iPisP[i].index;
                              if(z>=0 && z<INTER.myiS._iSis.Count){
                                 if(INTER.myiS._iSis[z].enclosedlevel>bti){
                                    bti=INTER.myiS._iSis[z].enclosedlevel;
                                    bt=INTER.myiS._iSis[z].valueoflevel;
                                    curselectedprogitem=z;
                                    bk=i;
                                 }
                                 else if(INTER.myiS._iSis[z].enclosedlevel==bti && INTER.myiS._iSis[z].valueoflevel>bt){
                                    bt=INTER.myiS._iSis[z].valueoflevel;
                                 
                                    curselectedprogitem=z;
                                    bk=i;
                                 }
                              }
                              
                           }
                        }
                        i=bk;
                        if(curselectedprogitem!=cscp) display.pleaseinvalidate++;
                        if(curselectedprogitem!=-1){
                           editable=0;
                           int ss=iPisP[i].iSus.Count;
                           for(int j=0;j<ss;j++){
                              int mic=(int)iPisP[i].index;
                              int cx=iPisP[i].iSus[j].editx;
                              int cy=iPisP[i].iSus[j].edity;
                              int ocx=(int)iPisP[i].iSus[j].editcx;
                              int ocy=(int)iPisP[i].iSus[j].editcy;
                              // A program slot is editable only if it is type 3 with no block
                              // plugged in; edit rectangles include the palette offset, hence
                              // tx+palw.
                              if(iPisP[i].iSus[j].type==3 && INTER.myiS._iSis[mic].valuesblock.Count>j && INTER.myiS._iSis[mic].valuesblock[j]==-1 && tx+display.palw(r.Right) >= cx && tx+display.palw(r.Right)<=cx+ocx && ty>=cy && ty<=cy+ocy ){
                                 editablex=(int)(cx*progscale);
                                 editabley=(int)(cy*progscale);
                                 editablecx=(int)(ocx*progscale);
                                 editablecy=(int)(ocy*progscale);
                                 editableitem=mic;
                                 editableitemvaluepos=j;
                                 editable=2;
                              }
                           }
                        }
                     }
                     if(curselectedpaletteitem!=pp) display.pleaseinvalidate++;
                     
                  }
               }
            }
         }
      }
      // Mouse press. With nothing hovered, selected or open, it starts palette scrolling when over
      // the palette and x is at least a seventh of the palette width, or program scrolling when
      // tuto.tutostat is 0 and a can-scroll flag is set.
      if(!disable && !FileBrowser.indialog && Input.GetMouseButtonDown(0) ){
         lbuttondown=1;
         bool scrollstarted=false;
         if(curselectedui==-1 && curselectedpaletteitem==-1 && curselectedprogitem==-1 && curselectedpalettecat==-1 && movingitem==-1 && dragingitem==-1 && editing==0 && onpeditor==0){
            Rectangle r=display.screenrect;
            if(overpalette!=0){
               if(x>=display.palw(r.Right)/7){
                  scrolly=y+offsetscrollpalettey;
                  scrollingpalette=1;
                  scrollstarted=true;
               }
            }
            else if(tuto.tutostat==0){
               if(canscrollprogx!=0) {
                  scrollprogx=x+offsetscrollprogx;
                  scrollingprogx=1;
               }
               if(canscrollprogy!=0) {
                  scrollprogy=y+offsetscrollprogy;
                  scrollingprogy=1;
               }
               if(canscrollprogx!=0 || canscrollprogy!=0) scrollstarted=true;
            }
         }
         bool blocksfree;
         if(talsaromain.playermode && talsaromain.multiuserclientconnected>0)
            blocksfree=!talsaromain.playmodeisrun;
         else blocksfree=INTER.myiS.runing==0;
         // With an inline editor open, a press outside the pointer-over area calls closeedit only
         // when editing is neither 1 nor 4; otherwise it does nothing.
         if(!scrollstarted && blocksfree && editing != 0 && over==0){
            if(editing!=4 && editing!=1) closeedit(1);
            
         }
         else if(!scrollstarted && blocksfree){
            // Pressing a palette item clears editable so the press starts a drag instead of
            // opening an editor on release.
            if(curselectedpaletteitem!=-1 ){
               editable=0;
            }
            if(editable==0){
               if(curselectedpaletteitem!=-1 && !disable && !FileBrowser.indialog){
                  int citi=piPis.Count;
                  int t;
                  for(t=0;t<citi;t++){
                     if(piPis[t].index==curselectedpaletteitem){
                        break;
                     }
                  }
                  // Drag start: positions come from the laid-out entry and the pointer divided by
                  // palettescale, so later frames work in unscaled units.
                  if(t<citi){
                     dragingitem=curselectedpaletteitem;
                     curselectedpaletteitem=-1;
                     
                     dragxstart=piPis[t].x;
                     dragystart=piPis[t].y;
                     dragmousex=(int)(x/palettescale);
                     dragmousey=(int)(y/palettescale);
                     dragx=dragxstart;
                     dragy=dragystart;
                  }
               }
               else if(curselectedprogitem!=-1 && !disable && !FileBrowser.indialog){
                  if(helpmoveblock){
                     helpmoveblock.SetActive(false);
                  }
                  Rectangle r=display.screenrect;
                  movingitem=curselectedprogitem;
                  duplicatescratchblock.GetComponent<RectTransform>().sizeDelta=new Vector2(400*palettescale,400*palettescale);
                  deletescratchblock.GetComponent<RectTransform>().sizeDelta=new Vector2(400*palettescale,400*palettescale);
                  {
                     iscratch._iSi lsi=INTER.myiS._iSis[movingitem];
                     lsi.dontdraw=1;
                     INTER.myiS._iSis[movingitem]=lsi;
                  }
                  movexstart=INTER.myiS._iSis[curselectedprogitem].x;
                  if(INTER.myiS._iSis[curselectedprogitem].valueof!=-1){
                     movexstart-=display.palw(r.Right); 
                  }
                  moveystart=INTER.myiS._iSis[curselectedprogitem].y;
                  movemousex=(int)(x/progscale);
                  movemousey=(int)(y/progscale);
                  movex=movexstart;
                  movey=moveystart;
               }
            }
         }
      }
      // Mouse release: ends scrolling first; otherwise opens the editor for a hovered slot, closes
      // the dropdown unless the pointer is over its scrollbar, or handles a category or variable
      // UI click, a palette drop or a program move.
      if(!disable && !FileBrowser.indialog && Input.GetMouseButtonUp(0)){
         display.pleaseinvalidate++;
         lbuttondown=0;
         if(scrollingpalette!=0){
            scrollingpalette=0;
         }
         else if(scrollingprogx!=0 || scrollingprogy!=0){
            scrollingprogx=0;
            scrollingprogy=0;
         }
         else{
            bool blocksfree;
            if(talsaromain.playermode && talsaromain.multiuserclientconnected>0)
               blocksfree=!talsaromain.playmodeisrun;
            else blocksfree=INTER.myiS.runing==0;
            if(blocksfree && editable!=0 && editing==0 && onpeditor==0){
               createedit(false);
            }
            else if(blocksfree){
               if(editing==4 && !uservalinput.transform.parent.GetComponent<userinput>().overdropdownscrollbar){
                  userdropdown.SetActive(false);
                  editing=0;
               }
               if(curselectedpalettecat!=-1){
                  offsetscrollpalettey=0;
                  curcat=curselectedpalettecat+1;
                  display.pleaseinvalidate++;
               }
               else if(curselectedui!=-1){
                  // UI id 4096 opens the add-variable panel; a larger id edits the variable at
                  // id-4097, so 4098 edits _iVis[1].
                  if(iUis[curselectedui].id==4096){
                     variablename.text="";
                     addavariableokbutton.SetActive(false);
                     addavariable.SetActive(true);
                  }
                  if(iUis[curselectedui].id>4096){
                     editvariablename.text=INTER.myiS._iVis[iUis[curselectedui].id-4096-1].name;
                     oldvariablename.text=editvariablename.text;
                     editavariableokbutton.SetActive(false);
                     editavariable.SetActive(true);
                  }
               }
               else{
                  
                  // A palette drop is kept only when released in the program area (dragx at least
                  // the palette width and dragy not negative); otherwise the drag just ends.
                  if(dragingitem!=-1){
                     INTER.myiS.modified=1;
                     
                     Rectangle plr=display.screenrect;
                     
                     if(dragx >= display.palw(plr.Right) && dragy>=0){
                        addblocktoprog(dragingitem);
                        // The new block is the last entry, so pr is its index for the links below.
                        int pr=INTER.myiS._iSis.Count-1;
                        if(possiblelandingvalueitem!=-1){
                           iscratch._iSi block=INTER.myiS._iSis[pr];
                           block.valueof=possiblelandingvalueitem;
                           block.posvalueof=possiblelandingvaluepositem;
                           block.valueoflevel=INTER.myiS._iSis[possiblelandingvalueitem].valueoflevel+1;
                           INTER.myiS._iSis[pr]=block;
                           INTER.myiS._iSis[possiblelandingvalueitem].valuesblock[possiblelandingvaluepositem]=pr;
                        }
                        else if(possiblelandingitem!=-1){
                           if(possiblelandingitemarea==1 ){
                              iscratch._iSi block=INTER.myiS._iSis[pr];
                              block.before=possiblelandingbeforeitem;
                              block.enclosedlevel=INTER.myiS._iSis[possiblelandingbeforeitem].enclosedlevel;
                              block.beforearea=1;
                              INTER.myiS._iSis[pr]=block;
                              iscratch._iSi block2=INTER.myiS._iSis[possiblelandingbeforeitem];
                              block2.after=pr;
                              INTER.myiS._iSis[possiblelandingbeforeitem]=block2;
                           }
                           else if(possiblelandingitemarea==2){
                              iscratch._iSi block=INTER.myiS._iSis[pr];
                              block.before=possiblelandingbeforeitem;
                              block.beforearea=2;
                              block.enclosedlevel=INTER.myiS._iSis[possiblelandingbeforeitem].enclosedlevel+1;
                              INTER.myiS._iSis[pr]=block;
                              iscratch._iSi block2=INTER.myiS._iSis[possiblelandingbeforeitem];
                              block2.after2=pr;
                              INTER.myiS._iSis[possiblelandingbeforeitem]=block2;
                           }
                           else if(possiblelandingitemarea==3){
                              iscratch._iSi block=INTER.myiS._iSis[pr];
                              block.before=possiblelandingbeforeitem;
                              block.beforearea=3;
                              block.enclosedlevel=INTER.myiS._iSis[possiblelandingbeforeitem].enclosedlevel+1;
                              INTER.myiS._iSis[pr]=block;
                              iscratch._iSi block2=INTER.myiS._iSis[possiblelandingbeforeitem];
                              block2.after3=pr;
                              INTER.myiS._iSis[possiblelandingbeforeitem]=block2;
                           }
                        }
                        {
                           iscratch._iSi block;
                           block=INTER.myiS._iSis[pr];
                           // Drag coordinates include the palette and ignore scroll, so x adds
                           // scroll/progscale and removes the palette width; y adds its scroll.
                           block.x=dragx+(int)(offsetscrollprogx/progscale)-display.palw(plr.Right);
                           block.y=dragy+(int)(offsetscrollprogy/progscale);
                           INTER.myiS._iSis[pr]=block;
                        }
                        updatealldeeplevels();
                     }
                     dragingitem=-1;
                  }
                  if(movingitem!=-1){
                     INTER.myiS.modified=1;
                     Rectangle plr=display.screenrect;
                     // Duplicate: the moved block's tree is collected, repeats removed, saved as a
                     // subset and loaded back with merge=curcount, so the copies link only among
                     // themselves. The moved block comes first in the list, so its copy is at
                     // curcount; its outside links mapped to -1, leaving it a free root, and it is
                     // shifted right by the block's width.
                     if(iscratch.onduplicate){
                        string s="";
                        tobedeleted=new List<int>();
                        recursivedelete(movingitem);
                        int curcount=INTER.myiS._iSis.Count;
                        if(tobedeleted.Count>0){
                           deldouble(ref tobedeleted);
                           if(iS_save(ref INTER.myiS,ref s,tobedeleted)==0){
                              iS_load(null,ref INTER.myiS,s,curcount);
                              if(INTER.myiS._iSis.Count>curcount){
                                 iscratch._iSi _isi=INTER.myiS._iSis[curcount];
                                 _isi.x+=(int)INTER.myiS._iSis[movingitem].cx;
                                 INTER.myiS._iSis[curcount]=_isi;
                              }
                              s=null;
                           }
                        }
                        tobedeleted=new List<int>();
                        iscratch._iSi block=INTER.myiS._iSis[movingitem];
                        block.dontdraw=0;
                        INTER.myiS._iSis[movingitem]=block;
                        System.GC.Collect();
                        talsaromain.openscratchtime=System.Environment.TickCount;
                     }
                     else if(iscratch.ondelete){
                        tobedeleted=new List<int>();
                        recursivedelete(movingitem);
                        int n=tobedeleted.Count;
                        for(int q=0;q<n;q++){
                           int pos=tobedeleted[q];
                           int nn=tobedeleted.Count;
                           for(int pq=q+1;pq<nn;pq++){
                              if(tobedeleted[pq]>pos)
                                 tobedeleted[pq]--;
                           }
                           iscratch.is_deleteblock(ref INTER.myiS,pos);
                           changed++;
                        } 
                        tobedeleted.Clear();
                        movingitem=-1;
                        deletescratchblock.GetComponent<RectTransform>().anchoredPosition=new Vector2(-1000,-1000);
                        duplicatescratchblock.GetComponent<RectTransform>().anchoredPosition=new Vector2(-1000,-1000);
                        tobedeleted=new List<int>();
                     }
                     else{
                        // Normal move, applied only when the drop position is not negative: the
                        // block leaves any value slot, levels are recomputed, then it is plugged
                        // into a new slot, attached to a new stack link after unlinking from its
                        // old parent, or just unlinked to become a root.
                        if(movex>=0 && movey>=0){
                           changed++;
                           int bof=INTER.myiS._iSis[movingitem].valueof;
                           if(bof!=-1){
                              int posof=INTER.myiS._iSis[movingitem].posvalueof;
                              INTER.myiS._iSis[bof].valuesblock[posof]=-1;
                           }
                           iscratch._iSi block=INTER.myiS._iSis[movingitem];
                           block.valueoflevel=-1;
                           INTER.myiS._iSis[movingitem]=block;
                           // Levels are recomputed while the block still has valueoflevel -1, then
                           // valueof is cleared and later links are set; the second recompute at
                           // the end reflects the final links.
                           updatealldeeplevels();
                           block.valueof=-1;
                           INTER.myiS._iSis[movingitem]=block;
                           if(possiblelandingvalueprogitem!=-1){
                              block.valueof=possiblelandingvalueprogitem;
                              block.posvalueof=possiblelandingvaluepositem;
                              block.valueoflevel=INTER.myiS._iSis[possiblelandingvalueprogitem].valueoflevel+1;
                              INTER.myiS._iSis[movingitem]=block;
                              INTER.myiS._iSis[possiblelandingvalueprogitem].valuesblock[possiblelandingvaluepositem]=movingitem;
                           }
                           else if(possiblelandingitemprog!=-1){
                              // The old parent's link is picked by beforearea: 1 clears after, 2
                              // clears after2, any other value clears after3.
                              if(INTER.myiS._iSis[movingitem].before!=-1){
                                 if(INTER.myiS._iSis[movingitem].beforearea==1){
                                    iscratch._iSi tblock=INTER.myiS._iSis[INTER.myiS._iSis[movingitem].before];
                                    tblock.after=-1;
                                    INTER.myiS._iSis[INTER.myiS._iSis[movingitem].before]=tblock;
                                    
                                 }
                                 else if(INTER.myiS._iSis[movingitem].beforearea==2){
                                    iscratch._iSi tblock=INTER.myiS._iSis[INTER.myiS._iSis[movingitem].before];
                                    tblock.after2=-1;
                                    INTER.myiS._iSis[INTER.myiS._iSis[movingitem].before]=tblock;
                                    
                                 }
                                 else{
                                    iscratch._iSi tblock=INTER.myiS._iSis[INTER.myiS._iSis[movingitem].before];
                                    tblock.after3=-1;
                                    INTER.myiS._iSis[INTER.myiS._iSis[movingitem].before]=tblock;
                                    
                                 }
                              }
                              if(possiblelandingitemarea==1){
                                 {
                                    iscratch._iSi tblock=INTER.myiS._iSis[movingitem];
                                    tblock.before=possiblelandingbeforeitemprog;
                                    tblock.enclosedlevel=INTER.myiS._iSis[possiblelandingbeforeitemprog].enclosedlevel;
                                    tblock.beforearea=1;
                                    INTER.myiS._iSis[movingitem]=tblock;
                                    iscratch._iSi tblock2=INTER.myiS._iSis[possiblelandingbeforeitemprog];
                                    tblock2.after=movingitem;
                                    INTER.myiS._iSis[possiblelandingbeforeitemprog]=tblock2;
                                 }
                                 {
                                    iscratch._iSi tblock;
                                    tblock=INTER.myiS._iSis[movingitem];
                                    tblock.x=movex;
                                    tblock.y=movey;
                                    INTER.myiS._iSis[movingitem]=tblock;
                                 }
                              }
                              else if(possiblelandingitemarea==2){
                                 {
                                    iscratch._iSi tblock=INTER.myiS._iSis[movingitem];
                                    tblock.before=possiblelandingbeforeitemprog;
                                    tblock.enclosedlevel=INTER.myiS._iSis[possiblelandingbeforeitemprog].enclosedlevel;
                                    tblock.beforearea=2;
                                    INTER.myiS._iSis[movingitem]=tblock;
                                    iscratch._iSi tblock2=INTER.myiS._iSis[possiblelandingbeforeitemprog];
                                    tblock2.after2=movingitem;
                                    INTER.myiS._iSis[possiblelandingbeforeitemprog]=tblock2;
                                 }
                                 {
                                    iscratch._iSi tblock;
                                    tblock=INTER.myiS._iSis[movingitem];
                                    tblock.x=movex;
                                    tblock.y=movey;
                                    INTER.myiS._iSis[movingitem]=tblock;
                                 }
                              }
                              else{
                                 {
                                    iscratch._iSi tblock=INTER.myiS._iSis[movingitem];
                                    tblock.before=possiblelandingbeforeitemprog;
                                    tblock.enclosedlevel=INTER.myiS._iSis[possiblelandingbeforeitemprog].enclosedlevel;
                                    tblock.beforearea=3;
                                    INTER.myiS._iSis[movingitem]=tblock;
                                    iscratch._iSi tblock2=INTER.myiS._iSis[possiblelandingbeforeitemprog];
                                    tblock2.after3=movingitem;
                                    INTER.myiS._iSis[possiblelandingbeforeitemprog]=tblock2;
                                 }
                                 {
                                    iscratch._iSi tblock;
                                    tblock=INTER.myiS._iSis[movingitem];
                                    tblock.x=movex;
                                    tblock.y=movey;
                                    INTER.myiS._iSis[movingitem]=tblock;
                                 }
                              }
                           }
                           else if(INTER.myiS._iSis[movingitem].before!=-1){
                              if(INTER.myiS._iSis[movingitem].beforearea==1){
                                 iscratch._iSi tblock=INTER.myiS._iSis[INTER.myiS._iSis[movingitem].before];
                                 tblock.after=-1;
                                 INTER.myiS._iSis[INTER.myiS._iSis[movingitem].before]=tblock;
                                 
                              }
                              else if(INTER.myiS._iSis[movingitem].beforearea==2){
                                 iscratch._iSi tblock=INTER.myiS._iSis[INTER.myiS._iSis[movingitem].before];
                                 tblock.after2=-1;
                                 INTER.myiS._iSis[INTER.myiS._iSis[movingitem].before]=tblock;
                                 
                              }
                              else{
                                 iscratch._iSi tblock=INTER.myiS._iSis[INTER.myiS._iSis[movingitem].before];
                                 tblock.after3=-1;
                                 INTER.myiS._iSis[INTER.myiS._iSis[movingitem].before]=tblock;
                                 
                              }
                              // A block dropped away from all anchors becomes a root: no before,
                              // area 0, enclosedlevel -1.
                              iscratch._iSi ublock=INTER.myiS._iSis[movingitem];
                              ublock.before=-1;
                              ublock.beforearea=0;
                              ublock.enclosedlevel=-1;
                              INTER.myiS._iSis[movingitem]=ublock;
                           }
                           {
                              iscratch._iSi tblock;
                              tblock=INTER.myiS._iSis[movingitem];
                              tblock.x=movex;
                              tblock.y=movey;
                              INTER.myiS._iSis[movingitem]=tblock;
                           }
                           
                           updatealldeeplevels();
                        }
                        {
                           // The block is drawn again whatever the outcome of the drop.
                           iscratch._iSi block=INTER.myiS._iSis[movingitem];
                           block.dontdraw=0;
                           INTER.myiS._iSis[movingitem]=block;
                        }
                        movingitem=-1;
                        deletescratchblock.GetComponent<RectTransform>().anchoredPosition=new Vector2(-1000,-1000);
                        duplicatescratchblock.GetComponent<RectTransform>().anchoredPosition=new Vector2(-1000,-1000);
                     }
                  }
               }
            }
         }
      }
      // If the button is no longer held, for example because the release came while the editor was
      // disabled, the drag or move is cancelled.
      if(dragingitem!=-1 || movingitem!=-1){
         if(!Input.GetMouseButton(0) ){
            dragingitem=-1;
            movingitem=-1;
         }
      }
   }

   
   
   
   /// <summary>
   /// Clears the console and hides completion. Outside script-only mode (progmode 1) it sets the
   /// program's runing flag to 1; in mode 1 it sets no flag here.
   /// </summary>
   public void run(){
      if(sconsole){
         sconsole.text="";
      }
      if(completion.complistison){
         completion.hidew();
      }
      if(progmode!=1){
         if(INTER.myiS.runing!=1)
            INTER.myiS.runing=1;
      }
   }
   
   /// <summary>
   /// Clears the runing flag, which also frees blocks for editing in Update.
   /// </summary>
   public void stop(){
      INTER.myiS.runing=0;
   }
}
