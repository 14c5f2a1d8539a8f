/*
 * Turns each callback of the _DCellEvents interface into a .NET event on the owning AxCell
 * control. Every method does the same three steps: it packs its arguments into an event-argument
 * object, hands that object to the matching RaiseOn... method on the parent, and then copies any
 * ref parameters back from the object. Handlers can therefore change values, such as an allow flag
 * or a result string, and those changes reach whoever called the interface method. The parent
 * reference given to the constructor is the only state, and every callback depends on it.
 */
using System;
using System.Windows.Forms;
using CELLLib;

namespace AxCELLLib
{
    // Handles the event multicasting and event argument marshalling
    public class AxCellEventMulticaster : _DCellEvents
    {
        /// <summary>
        /// The control passed here becomes both the target of every RaiseOn... call and the sender
        /// those calls report, so handlers see the AxCell, not this object, as the sender.
        /// </summary>
        public AxCellEventMulticaster(AxCell parent)
        {
            // No null check is made here, so a null parent only fails later, with a
            // NullReferenceException on the first callback that reaches it.
            this.parent = parent;
        }
        /// <summary>
        /// Set once in the constructor and never reassigned, so one multicaster serves exactly one
        /// control for its whole life.
        /// </summary>
        private AxCell parent;
        /// <summary>
        /// The typed string result is passed in through the event object and read back from
        /// e.resultstr after the handlers run, so a handler's answer replaces the caller's
        /// resultstr.
        /// </summary>
        public  virtual void OnExecuteUserFunc2 ( string name, short retype, short paranum, ref  string resultstr)
        {
            _DCellEvents_OnExecuteUserFunc2Event e = new _DCellEvents_OnExecuteUserFunc2Event(name,retype,paranum,resultstr);
            this.parent.RaiseOnOnExecuteUserFunc2(this.parent,e);
            // This copy-back must come after the raise call; moved earlier, it would return the
            // value from before any handler ran.
            resultstr = e.resultstr;
        }
        /// <summary>
        /// Lets handlers veto a move to page pageno: whatever e.allow holds after the raise call
        /// becomes the caller's allow.
        /// </summary>
        public  virtual void OnAllowComeToPage2 ( int pageno, ref  bool allow)
        {
            _DCellEvents_OnAllowComeToPage2Event e = new _DCellEvents_OnAllowComeToPage2Event(pageno,allow);
            this.parent.RaiseOnOnAllowComeToPage2(this.parent,e);
            allow = e.allow;
        }
        /// <summary>
        /// The processed flag is a short here, while the OnPrint callback below carries it as
        /// object; both copy the handler's value back.
        /// </summary>
        public  virtual void OnPrint2 ( ref  short processed)
        {
            _DCellEvents_OnPrint2Event e = new _DCellEvents_OnPrint2Event(processed);
            this.parent.RaiseOnOnPrint2(this.parent,e);
            processed = e.processed;
        }
        /// <summary>
        /// Same round trip as OnPrint2, for formula input: e.processed after the handlers is
        /// written to the caller's processed.
        /// </summary>
        public  virtual void OnInputFormula2 ( ref  short processed)
        {
            _DCellEvents_OnInputFormula2Event e = new _DCellEvents_OnInputFormula2Event(processed);
            this.parent.RaiseOnOnInputFormula2(this.parent,e);
            processed = e.processed;
        }
        /// <summary>
        /// The edited text is passed in for inspection only; just valid is written back, so a
        /// handler can reject the edit but cannot change text through this path.
        /// </summary>
        public  virtual void OnEditFinish2 ( int col, int row, string text, ref  bool valid)
        {
            _DCellEvents_OnEditFinish2Event e = new _DCellEvents_OnEditFinish2Event(col,row,text,valid);
            this.parent.RaiseOnOnEditFinish2(this.parent,e);
            valid = e.valid;
        }
        /// <summary>
        /// The int parameter named parent shadows the field of the same name, which is why the
        /// control is reached through this.parent; dropping this. would pass the int instead of the
        /// control.
        /// </summary>
        public  virtual void OnUserFuncGuide2 ( int parent, string funcname, ref  string guidestring)
        {
            _DCellEvents_OnUserFuncGuide2Event e = new _DCellEvents_OnUserFuncGuide2Event(parent,funcname,guidestring);
            this.parent.RaiseOnOnUserFuncGuide2(this.parent,e);
            // guidestring is read back from the event object, so a handler can supply the help
            // string for funcname.
            guidestring = e.guidestring;
        }
        /// <summary>
        /// Row and column sizing share one shape: the cell position goes in, and the handler's
        /// e.allow comes back. For example, if a handler sets e.allow to false for col 2, row 7,
        /// the caller's allow becomes false.
        /// </summary>
        public  virtual void OnAllowSizeRowInGrid2 ( int col, int row, ref  bool allow)
        {
            _DCellEvents_OnAllowSizeRowInGrid2Event e = new _DCellEvents_OnAllowSizeRowInGrid2Event(col,row,allow);
            this.parent.RaiseOnOnAllowSizeRowInGrid2(this.parent,e);
            allow = e.allow;
        }
        public  virtual void OnAllowSizeColInGrid2 ( int col, int row, ref  bool allow)
        {
            _DCellEvents_OnAllowSizeColInGrid2Event e = new _DCellEvents_OnAllowSizeColInGrid2Event(col,row,allow);
            this.parent.RaiseOnOnAllowSizeColInGrid2(this.parent,e);
            allow = e.allow;
        }
        /// <summary>
        /// Deleting a cell is vetoed the same way; the caller sees whatever e.allow holds once the
        /// raise call returns.
        /// </summary>
        public  virtual void OnAllowDeleteCell2 ( int col, int row, ref  bool allow)
        {
            _DCellEvents_OnAllowDeleteCell2Event e = new _DCellEvents_OnAllowDeleteCell2Event(col,row,allow);
            this.parent.RaiseOnOnAllowDeleteCell2(this.parent,e);
            allow = e.allow;
        }
        /// <summary>
        /// Notification only: handle is passed out and nothing is copied back, so handlers cannot
        /// influence the caller from here.
        /// </summary>
        public  virtual void OnEndPrintDoc ( int handle)
        {
            _DCellEvents_OnEndPrintDocEvent e = new _DCellEvents_OnEndPrintDocEvent(handle);
            this.parent.RaiseOnOnEndPrintDoc(this.parent,e);
        }
        /// <summary>
        /// Pairs with OnEndPrintDoc; both only report the handle and return nothing.
        /// </summary>
        public  virtual void OnStartPrintDoc ( int handle)
        {
            _DCellEvents_OnStartPrintDocEvent e = new _DCellEvents_OnStartPrintDocEvent(handle);
            this.parent.RaiseOnOnStartPrintDoc(this.parent,e);
        }
        /// <summary>
        /// The object-typed form of OnInputFormula2; the value written back is whatever object
        /// e.processed holds, with no conversion applied.
        /// </summary>
        public  virtual void OnInputFormula ( ref object processed)
        {
            _DCellEvents_OnInputFormulaEvent e = new _DCellEvents_OnInputFormulaEvent(processed);
            this.parent.RaiseOnOnInputFormula(this.parent,e);
            processed = e.processed;
        }
        /// <summary>
        /// This and the next three callbacks only report a cell position; they have no ref
        /// parameters and return nothing to the caller.
        /// </summary>
        public  virtual void OnCellDropSelected ( int col, int row)
        {
            _DCellEvents_OnCellDropSelectedEvent e = new _DCellEvents_OnCellDropSelectedEvent(col,row);
            this.parent.RaiseOnOnCellDropSelected(this.parent,e);
        }
        public  virtual void OnCellSpinScrolled ( int col, int row)
        {
            _DCellEvents_OnCellSpinScrolledEvent e = new _DCellEvents_OnCellSpinScrolledEvent(col,row);
            this.parent.RaiseOnOnCellSpinScrolled(this.parent,e);
        }
        public  virtual void OnCellCheckChanged ( int col, int row)
        {
            _DCellEvents_OnCellCheckChangedEvent e = new _DCellEvents_OnCellCheckChangedEvent(col,row);
            this.parent.RaiseOnOnCellCheckChanged(this.parent,e);
        }
        public  virtual void OnCellRadioChanged ( int col, int row)
        {
            _DCellEvents_OnCellRadioChangedEvent e = new _DCellEvents_OnCellRadioChangedEvent(col,row);
            this.parent.RaiseOnOnCellRadioChanged(this.parent,e);
        }
        /// <summary>
        /// Like OnPrint2, but processed travels as object, so any value a handler stores is
        /// returned as is.
        /// </summary>
        public  virtual void OnPrint ( ref object processed)
        {
            _DCellEvents_OnPrintEvent e = new _DCellEvents_OnPrintEvent(processed);
            this.parent.RaiseOnOnPrint(this.parent,e);
            processed = e.processed;
        }
        /// <summary>
        /// Reports which cell's button was clicked; nothing flows back.
        /// </summary>
        public  virtual void OnCellButtonClicked ( int col, int row)
        {
            _DCellEvents_OnCellButtonClickedEvent e = new _DCellEvents_OnCellButtonClickedEvent(col,row);
            this.parent.RaiseOnOnCellButtonClicked(this.parent,e);
        }
        /// <summary>
        /// Object-typed counterpart of OnEditFinish2: str is input only, and valid is copied back
        /// after the handlers run.
        /// </summary>
        public  virtual void OnEditFinish ( int col, int row, string str, ref object valid)
        {
            _DCellEvents_OnEditFinishEvent e = new _DCellEvents_OnEditFinishEvent(col,row,str,valid);
            this.parent.RaiseOnOnEditFinish(this.parent,e);
            valid = e.valid;
        }
        /// <summary>
        /// Object-typed forms of the column and row sizing vetoes; e.allow is returned without
        /// conversion.
        /// </summary>
        public  virtual void OnAllowSizeColInGrid ( int col, int row, ref object allow)
        {
            _DCellEvents_OnAllowSizeColInGridEvent e = new _DCellEvents_OnAllowSizeColInGridEvent(col,row,allow);
            this.parent.RaiseOnOnAllowSizeColInGrid(this.parent,e);
            allow = e.allow;
        }
        public  virtual void OnAllowSizeRowInGrid ( int col, int row, ref object allow)
        {
            _DCellEvents_OnAllowSizeRowInGridEvent e = new _DCellEvents_OnAllowSizeRowInGridEvent(col,row,allow);
            this.parent.RaiseOnOnAllowSizeRowInGrid(this.parent,e);
            allow = e.allow;
        }
        /// <summary>
        /// As in OnUserFuncGuide2, the int parameter parent hides the field, so this.parent is
        /// needed to reach the control.
        /// </summary>
        public  virtual void OnUserFuncGuide ( int parent, string funcname, ref object guidestring)
        {
            _DCellEvents_OnUserFuncGuideEvent e = new _DCellEvents_OnUserFuncGuideEvent(parent,funcname,guidestring);
            this.parent.RaiseOnOnUserFuncGuide(this.parent,e);
            guidestring = e.guidestring;
        }
        /// <summary>
        /// Two values flow back here, data and changed, both taken from the event object after the
        /// handlers run, so a handler can replace the stored data and report the change in one
        /// pass.
        /// </summary>
        public  virtual void OnSetCellData ( int col, int row, ref object data, ref object changed)
        {
            _DCellEvents_OnSetCellDataEvent e = new _DCellEvents_OnSetCellDataEvent(col,row,data,changed);
            this.parent.RaiseOnOnSetCellData(this.parent,e);
            // Each ref parameter is copied back separately; leaving one out would silently drop a
            // handler's change to it.
            data = e.data;
            changed = e.changed;
        }
        /// <summary>
        /// Object-typed veto for deleting a cell at (col, row).
        /// </summary>
        public  virtual void OnAllowDeleteCell ( int col, int row, ref object allow)
        {
            _DCellEvents_OnAllowDeleteCellEvent e = new _DCellEvents_OnAllowDeleteCellEvent(col,row,allow);
            this.parent.RaiseOnOnAllowDeleteCell(this.parent,e);
            allow = e.allow;
        }
        /// <summary>
        /// Object-typed veto for moving to page page; it mirrors OnAllowComeToPage2.
        /// </summary>
        public  virtual void OnAllowComeToPage ( int page, ref object allow)
        {
            _DCellEvents_OnAllowComeToPageEvent e = new _DCellEvents_OnAllowComeToPageEvent(page,allow);
            this.parent.RaiseOnOnAllowComeToPage(this.parent,e);
            allow = e.allow;
        }
        /// <summary>
        /// text arrives by value, not ref, so this callback only informs handlers of the failed
        /// edit and returns nothing.
        /// </summary>
        public  virtual void OnEditError ( int col, int row, object text)
        {
            _DCellEvents_OnEditErrorEvent e = new _DCellEvents_OnEditErrorEvent(col,row,text);
            this.parent.RaiseOnOnEditError(this.parent,e);
        }
        /// <summary>
        /// Typed bool veto on editing the cell; the handler's e.allow is written back to allow.
        /// </summary>
        public  virtual void OnAllowEditCell ( int col, int row, ref  bool allow)
        {
            _DCellEvents_OnAllowEditCellEvent e = new _DCellEvents_OnAllowEditCellEvent(col,row,allow);
            this.parent.RaiseOnOnAllowEditCell(this.parent,e);
            allow = e.allow;
        }
        /// <summary>
        /// compareresult comes back from the event object, so handlers decide how data1 and data2
        /// order in the sort; the two data values themselves are input only.
        /// </summary>
        public  virtual void OnCompareSortData ( object data1, object data2, ref  int compareresult)
        {
            _DCellEvents_OnCompareSortDataEvent e = new _DCellEvents_OnCompareSortDataEvent(data1,data2,compareresult);
            this.parent.RaiseOnOnCompareSortData(this.parent,e);
            compareresult = e.compareresult;
        }
        /// <summary>
        /// Same comparison hook, with the result carried as object instead of int.
        /// </summary>
        public  virtual void OnCompareSortDataVBS ( object data1, object data2, ref object compareresult)
        {
            _DCellEvents_OnCompareSortDataVBSEvent e = new _DCellEvents_OnCompareSortDataVBSEvent(data1,data2,compareresult);
            this.parent.RaiseOnOnCompareSortDataVBS(this.parent,e);
            compareresult = e.compareresult;
        }
        /// <summary>
        /// Returns both data and changed from the event object; unlike OnGetCellData below, changed
        /// is an object rather than a bool.
        /// </summary>
        public  virtual void OnGetCellDataVBS ( int col, int row, ref object data, ref object changed)
        {
            _DCellEvents_OnGetCellDataVBSEvent e = new _DCellEvents_OnGetCellDataVBSEvent(col,row,data,changed);
            this.parent.RaiseOnOnGetCellDataVBS(this.parent,e);
            data = e.data;
            changed = e.changed;
        }
        /// <summary>
        /// paratype is passed by value here, so only funcResult is copied back, unlike
        /// OnExecuteUserFunc, which also returns paratype.
        /// </summary>
        public  virtual void OnExecuteUserFuncVBS ( string name, int rttype, int paranum, string paratype, ref object funcResult)
        {
            _DCellEvents_OnExecuteUserFuncVBSEvent e = new _DCellEvents_OnExecuteUserFuncVBSEvent(name,rttype,paranum,paratype,funcResult);
            this.parent.RaiseOnOnExecuteUserFuncVBS(this.parent,e);
            funcResult = e.funcResult;
        }
        /// <summary>
        /// A handler may replace charcode; the new value is what the caller receives.
        /// </summary>
        public  virtual void OnCharDownVBS ( ref object charcode)
        {
            _DCellEvents_OnCharDownVBSEvent e = new _DCellEvents_OnCharDownVBSEvent(charcode);
            this.parent.RaiseOnOnCharDownVBS(this.parent,e);
            charcode = e.charcode;
        }
        /// <summary>
        /// Same pattern for key codes: e.keycode after the handlers becomes the caller's keycode.
        /// </summary>
        public  virtual void OnKeyDownVBS ( ref object keycode)
        {
            _DCellEvents_OnKeyDownVBSEvent e = new _DCellEvents_OnKeyDownVBSEvent(keycode);
            this.parent.RaiseOnOnKeyDownVBS(this.parent,e);
            keycode = e.keycode;
        }
        /// <summary>
        /// This group of object-typed vetoes (chart guide, formula input, label, row and column
        /// sizing, move and edit) all copy e.allow back after raising.
        /// </summary>
        public  virtual void OnAllowChartGuideVBS ( int col, int row, ref object allow)
        {
            _DCellEvents_OnAllowChartGuideVBSEvent e = new _DCellEvents_OnAllowChartGuideVBSEvent(col,row,allow);
            this.parent.RaiseOnOnAllowChartGuideVBS(this.parent,e);
            allow = e.allow;
        }
        public  virtual void OnAllowInputFormulaVBS ( int col, int row, ref object allow)
        {
            _DCellEvents_OnAllowInputFormulaVBSEvent e = new _DCellEvents_OnAllowInputFormulaVBSEvent(col,row,allow);
            this.parent.RaiseOnOnAllowInputFormulaVBS(this.parent,e);
            allow = e.allow;
        }
        /// <summary>
        /// There is no position argument, so the veto applies to sizing the side label as a whole.
        /// </summary>
        public  virtual void OnAllowSizeSideLabelVBS ( ref object allow)
        {
            _DCellEvents_OnAllowSizeSideLabelVBSEvent e = new _DCellEvents_OnAllowSizeSideLabelVBSEvent(allow);
            this.parent.RaiseOnOnAllowSizeSideLabelVBS(this.parent,e);
            allow = e.allow;
        }
        /// <summary>
        /// Same as the side-label veto, for the top label.
        /// </summary>
        public  virtual void OnAllowSizeTopLabelVBS ( ref object allow)
        {
            _DCellEvents_OnAllowSizeTopLabelVBSEvent e = new _DCellEvents_OnAllowSizeTopLabelVBSEvent(allow);
            this.parent.RaiseOnOnAllowSizeTopLabelVBS(this.parent,e);
            allow = e.allow;
        }
        /// <summary>
        /// Only the column index is passed; the handler's e.allow decides whether that column may
        /// be resized.
        /// </summary>
        public  virtual void OnAllowSizeColVBS ( int col, ref object allow)
        {
            _DCellEvents_OnAllowSizeColVBSEvent e = new _DCellEvents_OnAllowSizeColVBSEvent(col,allow);
            this.parent.RaiseOnOnAllowSizeColVBS(this.parent,e);
            allow = e.allow;
        }
        /// <summary>
        /// Only the row index is passed; the handler's e.allow decides whether that row may be
        /// resized.
        /// </summary>
        public  virtual void OnAllowSizeRowVBS ( int row, ref object allow)
        {
            _DCellEvents_OnAllowSizeRowVBSEvent e = new _DCellEvents_OnAllowSizeRowVBSEvent(row,allow);
            this.parent.RaiseOnOnAllowSizeRowVBS(this.parent,e);
            allow = e.allow;
        }
        /// <summary>
        /// Both the old and new positions go to handlers, so a move can be allowed or refused based
        /// on where it starts and ends.
        /// </summary>
        public  virtual void OnAllowMoveVBS ( int oldcol, int oldrow, int newcol, int newrow, ref object allow)
        {
            _DCellEvents_OnAllowMoveVBSEvent e = new _DCellEvents_OnAllowMoveVBSEvent(oldcol,oldrow,newcol,newrow,allow);
            this.parent.RaiseOnOnAllowMoveVBS(this.parent,e);
            allow = e.allow;
        }
        /// <summary>
        /// Object-typed form of OnAllowEditCell, returning whatever object e.allow holds.
        /// </summary>
        public  virtual void OnAllowEditCellVBS ( int col, int row, ref object allow)
        {
            _DCellEvents_OnAllowEditCellVBSEvent e = new _DCellEvents_OnAllowEditCellVBSEvent(col,row,allow);
            this.parent.RaiseOnOnAllowEditCellVBS(this.parent,e);
            allow = e.allow;
        }
        /// <summary>
        /// Typed form of OnGetCellDataVBS: changed is a bool, and both it and data are copied back
        /// after raising.
        /// </summary>
        public  virtual void OnGetCellData ( int col, int row, ref object data, ref  bool changed)
        {
            _DCellEvents_OnGetCellDataEvent e = new _DCellEvents_OnGetCellDataEvent(col,row,data,changed);
            this.parent.RaiseOnOnGetCellData(this.parent,e);
            data = e.data;
            changed = e.changed;
        }
        /// <summary>
        /// Both ref parameters, paratype and funcResult, are written back, so a handler can change
        /// the parameter-type value as well as supply the function's result.
        /// </summary>
        public  virtual void OnExecuteUserFunc ( string name, short rettype, short paranum, ref  int paratype, ref object funcResult)
        {
            _DCellEvents_OnExecuteUserFuncEvent e = new _DCellEvents_OnExecuteUserFuncEvent(name,rettype,paranum,paratype,funcResult);
            this.parent.RaiseOnOnExecuteUserFunc(this.parent,e);
            // paratype is restored before funcResult; the two copies are independent, so their
            // order does not affect the result.
            paratype = e.paratype;
            funcResult = e.funcResult;
        }
        /// <summary>
        /// Typed int form of OnCharDownVBS; the handler's e.charcode replaces the caller's
        /// charcode.
        /// </summary>
        public  virtual void OnCharDown ( ref  int charcode)
        {
            _DCellEvents_OnCharDownEvent e = new _DCellEvents_OnCharDownEvent(charcode);
            this.parent.RaiseOnOnCharDown(this.parent,e);
            charcode = e.charcode;
        }
        /// <summary>
        /// Typed int form of OnKeyDownVBS; e.keycode is written back.
        /// </summary>
        public  virtual void OnKeyDown ( ref  int keycode)
        {
            _DCellEvents_OnKeyDownEvent e = new _DCellEvents_OnKeyDownEvent(keycode);
            this.parent.RaiseOnOnKeyDown(this.parent,e);
            keycode = e.keycode;
        }
        /// <summary>
        /// Has no arguments, so a plain EventArgs is raised rather than a dedicated argument type.
        /// </summary>
        public  virtual void DblClick ()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnDblClick(this.parent,e);
        }
        /// <summary>
        /// Uses RaiseOnClickEvent, whose naming differs from the RaiseOnOn... pattern of the other
        /// callbacks; renaming either side must keep them matched.
        /// </summary>
        public  virtual void Click ()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnClickEvent(this.parent,e);
        }
        /// <summary>
        /// Plain EventArgs again, since the corner double-click carries no data.
        /// </summary>
        public  virtual void OnDClickCorner ()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnOnDClickCorner(this.parent,e);
        }
        /// <summary>
        /// updn is passed out only; no corner, label or grid click callback from here down to
        /// OnLClickGrid returns anything to its caller.
        /// </summary>
        public  virtual void OnRClickCorner ( bool updn)
        {
            _DCellEvents_OnRClickCornerEvent e = new _DCellEvents_OnRClickCornerEvent(updn);
            this.parent.RaiseOnOnRClickCorner(this.parent,e);
        }
        public  virtual void OnLClickCorner ( bool updn)
        {
            _DCellEvents_OnLClickCornerEvent e = new _DCellEvents_OnLClickCornerEvent(updn);
            this.parent.RaiseOnOnLClickCorner(this.parent,e);
        }
        /// <summary>
        /// This group reports clicks on the side label by row, the top label by column, and the
        /// grid by cell; only the single-click forms also pass updn.
        /// </summary>
        public  virtual void OnDClickSideLabel ( int row)
        {
            _DCellEvents_OnDClickSideLabelEvent e = new _DCellEvents_OnDClickSideLabelEvent(row);
            this.parent.RaiseOnOnDClickSideLabel(this.parent,e);
        }
        public  virtual void OnRClickSideLabel ( int row, bool updn)
        {
            _DCellEvents_OnRClickSideLabelEvent e = new _DCellEvents_OnRClickSideLabelEvent(row,updn);
            this.parent.RaiseOnOnRClickSideLabel(this.parent,e);
        }
        public  virtual void OnLClickSideLabel ( int row, bool updn)
        {
            _DCellEvents_OnLClickSideLabelEvent e = new _DCellEvents_OnLClickSideLabelEvent(row,updn);
            this.parent.RaiseOnOnLClickSideLabel(this.parent,e);
        }
        public  virtual void OnDClickTopLabel ( int col)
        {
            _DCellEvents_OnDClickTopLabelEvent e = new _DCellEvents_OnDClickTopLabelEvent(col);
            this.parent.RaiseOnOnDClickTopLabel(this.parent,e);
        }
        public  virtual void OnRClickTopLabel ( int col, bool updn)
        {
            _DCellEvents_OnRClickTopLabelEvent e = new _DCellEvents_OnRClickTopLabelEvent(col,updn);
            this.parent.RaiseOnOnRClickTopLabel(this.parent,e);
        }
        public  virtual void OnLClickTopLabel ( int col, bool updn)
        {
            _DCellEvents_OnLClickTopLabelEvent e = new _DCellEvents_OnLClickTopLabelEvent(col,updn);
            this.parent.RaiseOnOnLClickTopLabel(this.parent,e);
        }
        /// <summary>
        /// The grid double-click reports the cell position only, with no updn flag.
        /// </summary>
        public  virtual void OnDClickGrid ( int col, int row)
        {
            _DCellEvents_OnDClickGridEvent e = new _DCellEvents_OnDClickGridEvent(col,row);
            this.parent.RaiseOnOnDClickGrid(this.parent,e);
        }
        public  virtual void OnRClickGrid ( int col, int row, bool updn)
        {
            _DCellEvents_OnRClickGridEvent e = new _DCellEvents_OnRClickGridEvent(col,row,updn);
            this.parent.RaiseOnOnRClickGrid(this.parent,e);
        }
        public  virtual void OnLClickGrid ( int col, int row, bool updn)
        {
            _DCellEvents_OnLClickGridEvent e = new _DCellEvents_OnLClickGridEvent(col,row,updn);
            this.parent.RaiseOnOnLClickGrid(this.parent,e);
        }
        /// <summary>
        /// Typed bool veto on the chart guide for a cell; e.allow is copied back.
        /// </summary>
        public  virtual void OnAllowChartGuide ( int col, int row, ref  bool allow)
        {
            _DCellEvents_OnAllowChartGuideEvent e = new _DCellEvents_OnAllowChartGuideEvent(col,row,allow);
            this.parent.RaiseOnOnAllowChartGuide(this.parent,e);
            allow = e.allow;
        }
        /// <summary>
        /// Typed bool veto on formula input for a cell; e.allow is copied back.
        /// </summary>
        public  virtual void OnAllowInputFormula ( int col, int row, ref  bool allow)
        {
            _DCellEvents_OnAllowInputFormulaEvent e = new _DCellEvents_OnAllowInputFormulaEvent(col,row,allow);
            this.parent.RaiseOnOnAllowInputFormula(this.parent,e);
            allow = e.allow;
        }
        /// <summary>
        /// This and the following position-change callbacks pass old and new values for handlers to
        /// read and return nothing.
        /// </summary>
        public  virtual void OnPageChange ( int oldpage, int newpage)
        {
            _DCellEvents_OnPageChangeEvent e = new _DCellEvents_OnPageChangeEvent(oldpage,newpage);
            this.parent.RaiseOnOnPageChange(this.parent,e);
        }
        public  virtual void OnTopRowChange ( int oldrow, int newrow)
        {
            _DCellEvents_OnTopRowChangeEvent e = new _DCellEvents_OnTopRowChangeEvent(oldrow,newrow);
            this.parent.RaiseOnOnTopRowChange(this.parent,e);
        }
        public  virtual void OnLeftColChange ( int oldcol, int newcol)
        {
            _DCellEvents_OnLeftColChangeEvent e = new _DCellEvents_OnLeftColChangeEvent(oldcol,newcol);
            this.parent.RaiseOnOnLeftColChange(this.parent,e);
        }
        /// <summary>
        /// Carries both coordinates of the old and the new cell, whereas OnRowChange and
        /// OnColChange each report a single axis.
        /// </summary>
        public  virtual void OnCellChange ( int oldcol, int oldrow, int newcol, int newrow)
        {
            _DCellEvents_OnCellChangeEvent e = new _DCellEvents_OnCellChangeEvent(oldcol,oldrow,newcol,newrow);
            this.parent.RaiseOnOnCellChange(this.parent,e);
        }
        public  virtual void OnRowChange ( int oldrow, int newrow)
        {
            _DCellEvents_OnRowChangeEvent e = new _DCellEvents_OnRowChangeEvent(oldrow,newrow);
            this.parent.RaiseOnOnRowChange(this.parent,e);
        }
        public  virtual void OnColChange ( int oldcol, int newcol)
        {
            _DCellEvents_OnColChangeEvent e = new _DCellEvents_OnColChangeEvent(oldcol,newcol);
            this.parent.RaiseOnOnColChange(this.parent,e);
        }
        /// <summary>
        /// Typed bool forms of the label, row and column sizing and move vetoes follow; each
        /// returns e.allow once the raise call returns.
        /// </summary>
        public  virtual void OnAllowSizeSideLabel ( ref  bool allow)
        {
            _DCellEvents_OnAllowSizeSideLabelEvent e = new _DCellEvents_OnAllowSizeSideLabelEvent(allow);
            this.parent.RaiseOnOnAllowSizeSideLabel(this.parent,e);
            allow = e.allow;
        }
        public  virtual void OnAllowSizeTopLabel ( ref  bool allow)
        {
            _DCellEvents_OnAllowSizeTopLabelEvent e = new _DCellEvents_OnAllowSizeTopLabelEvent(allow);
            this.parent.RaiseOnOnAllowSizeTopLabel(this.parent,e);
            allow = e.allow;
        }
        public  virtual void OnAllowSizeCol ( int col, ref  bool allow)
        {
            _DCellEvents_OnAllowSizeColEvent e = new _DCellEvents_OnAllowSizeColEvent(col,allow);
            this.parent.RaiseOnOnAllowSizeCol(this.parent,e);
            allow = e.allow;
        }
        public  virtual void OnAllowSizeRow ( int row, ref  bool allow)
        {
            _DCellEvents_OnAllowSizeRowEvent e = new _DCellEvents_OnAllowSizeRowEvent(row,allow);
            this.parent.RaiseOnOnAllowSizeRow(this.parent,e);
            allow = e.allow;
        }
        /// <summary>
        /// A typed bool veto on a move from (oldcol, oldrow) to (newcol, newrow); if a handler sets
        /// e.allow to false, the caller's allow becomes false.
        /// </summary>
        public  virtual void OnAllowMove ( int oldcol, int oldrow, int newcol, int newrow, ref  bool allow)
        {
            _DCellEvents_OnAllowMoveEvent e = new _DCellEvents_OnAllowMoveEvent(oldcol,oldrow,newcol,newrow,allow);
            this.parent.RaiseOnOnAllowMove(this.parent,e);
            allow = e.allow;
        }
        /// <summary>
        /// Reports pageno only; nothing is copied back.
        /// </summary>
        public  virtual void OnNewPageSetup ( int pageno)
        {
            _DCellEvents_OnNewPageSetupEvent e = new _DCellEvents_OnNewPageSetupEvent(pageno);
            this.parent.RaiseOnOnNewPageSetup(this.parent,e);
        }
    }
}
