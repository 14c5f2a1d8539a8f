// The event-argument classes of the AxCell wrapper, one per _DCellEvents method that carries
// data: one public field per parameter (ref dropped), filled by the constructor; the multicaster
// reads the ref fields back after raising.
namespace AxCELLLib
{
    /// <summary>
    /// The constructors here store their arguments without any validation or copying, so null
    /// strings stay null. In this class, resultstr is the only string that a handler would need to
    /// change to return a value.
    /// </summary>
    public class _DCellEvents_OnExecuteUserFunc2Event
    {
        public string name; public short retype; public short paranum; public string resultstr;
        public _DCellEvents_OnExecuteUserFunc2Event(string name, short retype, short paranum, string resultstr) { this.name = name; this.retype = retype; this.paranum = paranum; this.resultstr = resultstr; }
    }
    /// <summary>
    /// This is the typed form of OnAllowComeToPage: the page is in pageno and allow is a bool. In
    /// the form without the suffix, the page is in page and allow is an object.
    /// </summary>
    public class _DCellEvents_OnAllowComeToPage2Event
    {
        public int pageno; public bool allow;
        public _DCellEvents_OnAllowComeToPage2Event(int pageno, bool allow) { this.pageno = pageno; this.allow = allow; }
    }
    /// <summary>
    /// A single short field. In OnPrint, the same value is an object.
    /// </summary>
    public class _DCellEvents_OnPrint2Event
    {
        public short processed;
        public _DCellEvents_OnPrint2Event(short processed) { this.processed = processed; }
    }
    public class _DCellEvents_OnInputFormula2Event
    {
        public short processed;
        public _DCellEvents_OnInputFormula2Event(short processed) { this.processed = processed; }
    }
    /// <summary>
    /// text and valid are typed string and bool here. In OnEditFinish, they are str and an object
    /// valid.
    /// </summary>
    public class _DCellEvents_OnEditFinish2Event
    {
        public int col; public int row; public string text; public bool valid;
        public _DCellEvents_OnEditFinish2Event(int col, int row, string text, bool valid) { this.col = col; this.row = row; this.text = text; this.valid = valid; }
    }
    /// <summary>
    /// This is the only class here in which guidestring is a string. In OnUserFuncGuide,
    /// guidestring is an object, and parent and funcname have the same types in both.
    /// </summary>
    public class _DCellEvents_OnUserFuncGuide2Event
    {
        public int parent; public string funcname; public string guidestring;
        public _DCellEvents_OnUserFuncGuide2Event(int parent, string funcname, string guidestring) { this.parent = parent; this.funcname = funcname; this.guidestring = guidestring; }
    }
    /// <summary>
    /// The InGrid2 classes carry both column and row, plus a bool allow that a handler can
    /// overwrite. Writing false leaves false on the shared instance for the code that raised the
    /// event to read.
    /// </summary>
    public class _DCellEvents_OnAllowSizeRowInGrid2Event
    {
        public int col; public int row; public bool allow;
        public _DCellEvents_OnAllowSizeRowInGrid2Event(int col, int row, bool allow) { this.col = col; this.row = row; this.allow = allow; }
    }
    public class _DCellEvents_OnAllowSizeColInGrid2Event
    {
        public int col; public int row; public bool allow;
        public _DCellEvents_OnAllowSizeColInGrid2Event(int col, int row, bool allow) { this.col = col; this.row = row; this.allow = allow; }
    }
    /// <summary>
    /// Same shape as the InGrid2 classes: column, row and a bool allow. OnAllowDeleteCell has the
    /// same fields with allow as an object.
    /// </summary>
    public class _DCellEvents_OnAllowDeleteCell2Event
    {
        public int col; public int row; public bool allow;
        public _DCellEvents_OnAllowDeleteCell2Event(int col, int row, bool allow) { this.col = col; this.row = row; this.allow = allow; }
    }
    /// <summary>
    /// OnStartPrintDoc and OnEndPrintDoc each carry one int handle, passed through as received.
    /// </summary>
    public class _DCellEvents_OnEndPrintDocEvent
    {
        public int handle;
        public _DCellEvents_OnEndPrintDocEvent(int handle) { this.handle = handle; }
    }
    public class _DCellEvents_OnStartPrintDocEvent
    {
        public int handle;
        public _DCellEvents_OnStartPrintDocEvent(int handle) { this.handle = handle; }
    }
    /// <summary>
    /// processed is an object, so a handler must assign a value of whatever type the receiving code
    /// expects. This class does no conversion.
    /// </summary>
    public class _DCellEvents_OnInputFormulaEvent
    {
        public object processed;
        public _DCellEvents_OnInputFormulaEvent(object processed) { this.processed = processed; }
    }
    /// <summary>
    /// The four cell-widget events (drop, spin, check, radio) and OnCellButtonClicked carry only
    /// the cell's column and row, with no result field.
    /// </summary>
    public class _DCellEvents_OnCellDropSelectedEvent
    {
        public int col; public int row;
        public _DCellEvents_OnCellDropSelectedEvent(int col, int row) { this.col = col; this.row = row; }
    }
    public class _DCellEvents_OnCellSpinScrolledEvent
    {
        public int col; public int row;
        public _DCellEvents_OnCellSpinScrolledEvent(int col, int row) { this.col = col; this.row = row; }
    }
    public class _DCellEvents_OnCellCheckChangedEvent
    {
        public int col; public int row;
        public _DCellEvents_OnCellCheckChangedEvent(int col, int row) { this.col = col; this.row = row; }
    }
    public class _DCellEvents_OnCellRadioChangedEvent
    {
        public int col; public int row;
        public _DCellEvents_OnCellRadioChangedEvent(int col, int row) { this.col = col; this.row = row; }
    }
    public class _DCellEvents_OnPrintEvent
    {
        public object processed;
        public _DCellEvents_OnPrintEvent(object processed) { this.processed = processed; }
    }
    public class _DCellEvents_OnCellButtonClickedEvent
    {
        public int col; public int row;
        public _DCellEvents_OnCellButtonClickedEvent(int col, int row) { this.col = col; this.row = row; }
    }
    /// <summary>
    /// valid is an object here, unlike the bool in OnEditFinish2, and the text field is named str
    /// rather than text.
    /// </summary>
    public class _DCellEvents_OnEditFinishEvent
    {
        public int col; public int row; public string str; public object valid;
        public _DCellEvents_OnEditFinishEvent(int col, int row, string str, object valid) { this.col = col; this.row = row; this.str = str; this.valid = valid; }
    }
    /// <summary>
    /// OnAllowSizeColInGrid and OnAllowSizeRowInGrid have the same fields as their "2" forms, but
    /// allow is an object, so a bool assigned by a handler is stored boxed.
    /// </summary>
    public class _DCellEvents_OnAllowSizeColInGridEvent
    {
        public int col; public int row; public object allow;
        public _DCellEvents_OnAllowSizeColInGridEvent(int col, int row, object allow) { this.col = col; this.row = row; this.allow = allow; }
    }
    public class _DCellEvents_OnAllowSizeRowInGridEvent
    {
        public int col; public int row; public object allow;
        public _DCellEvents_OnAllowSizeRowInGridEvent(int col, int row, object allow) { this.col = col; this.row = row; this.allow = allow; }
    }
    public class _DCellEvents_OnUserFuncGuideEvent
    {
        public int parent; public string funcname; public object guidestring;
        public _DCellEvents_OnUserFuncGuideEvent(int parent, string funcname, object guidestring) { this.parent = parent; this.funcname = funcname; this.guidestring = guidestring; }
    }
    /// <summary>
    /// data and changed are both objects. The class has no type checks, so any value a handler
    /// places in data is kept as it is.
    /// </summary>
    public class _DCellEvents_OnSetCellDataEvent
    {
        public int col; public int row; public object data; public object changed;
        public _DCellEvents_OnSetCellDataEvent(int col, int row, object data, object changed) { this.col = col; this.row = row; this.data = data; this.changed = changed; }
    }
    public class _DCellEvents_OnAllowDeleteCellEvent
    {
        public int col; public int row; public object allow;
        public _DCellEvents_OnAllowDeleteCellEvent(int col, int row, object allow) { this.col = col; this.row = row; this.allow = allow; }
    }
    public class _DCellEvents_OnAllowComeToPageEvent
    {
        public int page; public object allow;
        public _DCellEvents_OnAllowComeToPageEvent(int page, object allow) { this.page = page; this.allow = allow; }
    }
    /// <summary>
    /// text is an object here, although OnEditFinish2 carries the edited text as a string.
    /// </summary>
    public class _DCellEvents_OnEditErrorEvent
    {
        public int col; public int row; public object text;
        public _DCellEvents_OnEditErrorEvent(int col, int row, object text) { this.col = col; this.row = row; this.text = text; }
    }
    /// <summary>
    /// Unlike most classes without a suffix, this one has a bool allow. The VBS form,
    /// OnAllowEditCellVBS, uses an object.
    /// </summary>
    public class _DCellEvents_OnAllowEditCellEvent
    {
        public int col; public int row; public bool allow;
        public _DCellEvents_OnAllowEditCellEvent(int col, int row, bool allow) { this.col = col; this.row = row; this.allow = allow; }
    }
    /// <summary>
    /// data1 and data2 are objects, so their runtime types depend on the cell contents passed in.
    /// compareresult is the int a handler sets to report the comparison.
    /// </summary>
    public class _DCellEvents_OnCompareSortDataEvent
    {
        public object data1; public object data2; public int compareresult;
        public _DCellEvents_OnCompareSortDataEvent(object data1, object data2, int compareresult) { this.data1 = data1; this.data2 = data2; this.compareresult = compareresult; }
    }
    /// <summary>
    /// All three fields are objects, including compareresult. A handler cannot share code with
    /// OnCompareSortData without converting types.
    /// </summary>
    public class _DCellEvents_OnCompareSortDataVBSEvent
    {
        public object data1; public object data2; public object compareresult;
        public _DCellEvents_OnCompareSortDataVBSEvent(object data1, object data2, object compareresult) { this.data1 = data1; this.data2 = data2; this.compareresult = compareresult; }
    }
    /// <summary>
    /// Same fields as OnSetCellData, but used for OnGetCellDataVBS. OnGetCellData differs only in
    /// having a bool changed.
    /// </summary>
    public class _DCellEvents_OnGetCellDataVBSEvent
    {
        public int col; public int row; public object data; public object changed;
        public _DCellEvents_OnGetCellDataVBSEvent(int col, int row, object data, object changed) { this.col = col; this.row = row; this.data = data; this.changed = changed; }
    }
    /// <summary>
    /// rttype and paranum are ints and paratype is a string. OnExecuteUserFunc has rettype and
    /// paranum as shorts and paratype as an int, and OnExecuteUserFunc2 has retype and paranum as
    /// shorts and no paratype field.
    /// </summary>
    public class _DCellEvents_OnExecuteUserFuncVBSEvent
    {
        public string name; public int rttype; public int paranum; public string paratype; public object funcResult;
        public _DCellEvents_OnExecuteUserFuncVBSEvent(string name, int rttype, int paranum, string paratype, object funcResult) { this.name = name; this.rttype = rttype; this.paranum = paranum; this.paratype = paratype; this.funcResult = funcResult; }
    }
    /// <summary>
    /// charcode and keycode are objects in the VBS forms. In OnCharDown and OnKeyDown they are
    /// ints.
    /// </summary>
    public class _DCellEvents_OnCharDownVBSEvent
    {
        public object charcode;
        public _DCellEvents_OnCharDownVBSEvent(object charcode) { this.charcode = charcode; }
    }
    public class _DCellEvents_OnKeyDownVBSEvent
    {
        public object keycode;
        public _DCellEvents_OnKeyDownVBSEvent(object keycode) { this.keycode = keycode; }
    }
    public class _DCellEvents_OnAllowChartGuideVBSEvent
    {
        public int col; public int row; public object allow;
        public _DCellEvents_OnAllowChartGuideVBSEvent(int col, int row, object allow) { this.col = col; this.row = row; this.allow = allow; }
    }
    public class _DCellEvents_OnAllowInputFormulaVBSEvent
    {
        public int col; public int row; public object allow;
        public _DCellEvents_OnAllowInputFormulaVBSEvent(int col, int row, object allow) { this.col = col; this.row = row; this.allow = allow; }
    }
    /// <summary>
    /// The label-size VBS events carry only allow. The column and row VBS forms add the index of
    /// the single column or row.
    /// </summary>
    public class _DCellEvents_OnAllowSizeSideLabelVBSEvent
    {
        public object allow;
        public _DCellEvents_OnAllowSizeSideLabelVBSEvent(object allow) { this.allow = allow; }
    }
    public class _DCellEvents_OnAllowSizeTopLabelVBSEvent
    {
        public object allow;
        public _DCellEvents_OnAllowSizeTopLabelVBSEvent(object allow) { this.allow = allow; }
    }
    public class _DCellEvents_OnAllowSizeColVBSEvent
    {
        public int col; public object allow;
        public _DCellEvents_OnAllowSizeColVBSEvent(int col, object allow) { this.col = col; this.allow = allow; }
    }
    public class _DCellEvents_OnAllowSizeRowVBSEvent
    {
        public int row; public object allow;
        public _DCellEvents_OnAllowSizeRowVBSEvent(int row, object allow) { this.row = row; this.allow = allow; }
    }
    /// <summary>
    /// Positions are given as old column and row, then new column and row, in that order. allow is
    /// an object, unlike the bool in OnAllowMove.
    /// </summary>
    public class _DCellEvents_OnAllowMoveVBSEvent
    {
        public int oldcol; public int oldrow; public int newcol; public int newrow; public object allow;
        public _DCellEvents_OnAllowMoveVBSEvent(int oldcol, int oldrow, int newcol, int newrow, object allow) { this.oldcol = oldcol; this.oldrow = oldrow; this.newcol = newcol; this.newrow = newrow; this.allow = allow; }
    }
    public class _DCellEvents_OnAllowEditCellVBSEvent
    {
        public int col; public int row; public object allow;
        public _DCellEvents_OnAllowEditCellVBSEvent(int col, int row, object allow) { this.col = col; this.row = row; this.allow = allow; }
    }
    /// <summary>
    /// changed is a bool here, unlike the object in OnGetCellDataVBS and OnSetCellData.
    /// </summary>
    public class _DCellEvents_OnGetCellDataEvent
    {
        public int col; public int row; public object data; public bool changed;
        public _DCellEvents_OnGetCellDataEvent(int col, int row, object data, bool changed) { this.col = col; this.row = row; this.data = data; this.changed = changed; }
    }
    /// <summary>
    /// funcResult is an object, so the value a handler stores is kept as it is, with no conversion
    /// in this class.
    /// </summary>
    public class _DCellEvents_OnExecuteUserFuncEvent
    {
        public string name; public short rettype; public short paranum; public int paratype; public object funcResult;
        public _DCellEvents_OnExecuteUserFuncEvent(string name, short rettype, short paranum, int paratype, object funcResult) { this.name = name; this.rettype = rettype; this.paranum = paranum; this.paratype = paratype; this.funcResult = funcResult; }
    }
    /// <summary>
    /// These classes carry the code as a plain int, taken as it is from the event.
    /// </summary>
    public class _DCellEvents_OnCharDownEvent
    {
        public int charcode;
        public _DCellEvents_OnCharDownEvent(int charcode) { this.charcode = charcode; }
    }
    public class _DCellEvents_OnKeyDownEvent
    {
        public int keycode;
        public _DCellEvents_OnKeyDownEvent(int keycode) { this.keycode = keycode; }
    }
    /// <summary>
    /// updn is a bool passed through as it is. The class stores nothing else.
    /// </summary>
    public class _DCellEvents_OnRClickCornerEvent
    {
        public bool updn;
        public _DCellEvents_OnRClickCornerEvent(bool updn) { this.updn = updn; }
    }
    public class _DCellEvents_OnLClickCornerEvent
    {
        public bool updn;
        public _DCellEvents_OnLClickCornerEvent(bool updn) { this.updn = updn; }
    }
    /// <summary>
    /// The double-click label and grid classes have no updn field. Only the R and L click forms
    /// carry it.
    /// </summary>
    public class _DCellEvents_OnDClickSideLabelEvent
    {
        public int row;
        public _DCellEvents_OnDClickSideLabelEvent(int row) { this.row = row; }
    }
    public class _DCellEvents_OnRClickSideLabelEvent
    {
        public int row; public bool updn;
        public _DCellEvents_OnRClickSideLabelEvent(int row, bool updn) { this.row = row; this.updn = updn; }
    }
    public class _DCellEvents_OnLClickSideLabelEvent
    {
        public int row; public bool updn;
        public _DCellEvents_OnLClickSideLabelEvent(int row, bool updn) { this.row = row; this.updn = updn; }
    }
    public class _DCellEvents_OnDClickTopLabelEvent
    {
        public int col;
        public _DCellEvents_OnDClickTopLabelEvent(int col) { this.col = col; }
    }
    public class _DCellEvents_OnRClickTopLabelEvent
    {
        public int col; public bool updn;
        public _DCellEvents_OnRClickTopLabelEvent(int col, bool updn) { this.col = col; this.updn = updn; }
    }
    public class _DCellEvents_OnLClickTopLabelEvent
    {
        public int col; public bool updn;
        public _DCellEvents_OnLClickTopLabelEvent(int col, bool updn) { this.col = col; this.updn = updn; }
    }
    public class _DCellEvents_OnDClickGridEvent
    {
        public int col; public int row;
        public _DCellEvents_OnDClickGridEvent(int col, int row) { this.col = col; this.row = row; }
    }
    public class _DCellEvents_OnRClickGridEvent
    {
        public int col; public int row; public bool updn;
        public _DCellEvents_OnRClickGridEvent(int col, int row, bool updn) { this.col = col; this.row = row; this.updn = updn; }
    }
    public class _DCellEvents_OnLClickGridEvent
    {
        public int col; public int row; public bool updn;
        public _DCellEvents_OnLClickGridEvent(int col, int row, bool updn) { this.col = col; this.row = row; this.updn = updn; }
    }
    public class _DCellEvents_OnAllowChartGuideEvent
    {
        public int col; public int row; public bool allow;
        public _DCellEvents_OnAllowChartGuideEvent(int col, int row, bool allow) { this.col = col; this.row = row; this.allow = allow; }
    }
    public class _DCellEvents_OnAllowInputFormulaEvent
    {
        public int col; public int row; public bool allow;
        public _DCellEvents_OnAllowInputFormulaEvent(int col, int row, bool allow) { this.col = col; this.row = row; this.allow = allow; }
    }
    /// <summary>
    /// The position-change classes hold old and new values side by side. For a move from page 2 to
    /// page 3, oldpage is 2 and newpage is 3.
    /// </summary>
    public class _DCellEvents_OnPageChangeEvent
    {
        public int oldpage; public int newpage;
        public _DCellEvents_OnPageChangeEvent(int oldpage, int newpage) { this.oldpage = oldpage; this.newpage = newpage; }
    }
    public class _DCellEvents_OnTopRowChangeEvent
    {
        public int oldrow; public int newrow;
        public _DCellEvents_OnTopRowChangeEvent(int oldrow, int newrow) { this.oldrow = oldrow; this.newrow = newrow; }
    }
    public class _DCellEvents_OnLeftColChangeEvent
    {
        public int oldcol; public int newcol;
        public _DCellEvents_OnLeftColChangeEvent(int oldcol, int newcol) { this.oldcol = oldcol; this.newcol = newcol; }
    }
    /// <summary>
    /// The cell-change class carries the old column and row, then the new column and row, in the
    /// same order as OnAllowMove.
    /// </summary>
    public class _DCellEvents_OnCellChangeEvent
    {
        public int oldcol; public int oldrow; public int newcol; public int newrow;
        public _DCellEvents_OnCellChangeEvent(int oldcol, int oldrow, int newcol, int newrow) { this.oldcol = oldcol; this.oldrow = oldrow; this.newcol = newcol; this.newrow = newrow; }
    }
    public class _DCellEvents_OnRowChangeEvent
    {
        public int oldrow; public int newrow;
        public _DCellEvents_OnRowChangeEvent(int oldrow, int newrow) { this.oldrow = oldrow; this.newrow = newrow; }
    }
    public class _DCellEvents_OnColChangeEvent
    {
        public int oldcol; public int newcol;
        public _DCellEvents_OnColChangeEvent(int oldcol, int newcol) { this.oldcol = oldcol; this.newcol = newcol; }
    }
    /// <summary>
    /// The typed label-size classes carry only a bool allow, with no index. OnAllowSizeCol and
    /// OnAllowSizeRow add the single column or row index.
    /// </summary>
    public class _DCellEvents_OnAllowSizeSideLabelEvent
    {
        public bool allow;
        public _DCellEvents_OnAllowSizeSideLabelEvent(bool allow) { this.allow = allow; }
    }
    public class _DCellEvents_OnAllowSizeTopLabelEvent
    {
        public bool allow;
        public _DCellEvents_OnAllowSizeTopLabelEvent(bool allow) { this.allow = allow; }
    }
    public class _DCellEvents_OnAllowSizeColEvent
    {
        public int col; public bool allow;
        public _DCellEvents_OnAllowSizeColEvent(int col, bool allow) { this.col = col; this.allow = allow; }
    }
    public class _DCellEvents_OnAllowSizeRowEvent
    {
        public int row; public bool allow;
        public _DCellEvents_OnAllowSizeRowEvent(int row, bool allow) { this.row = row; this.allow = allow; }
    }
    /// <summary>
    /// Same position layout as OnAllowMoveVBS, but allow is a bool that a handler can overwrite
    /// directly.
    /// </summary>
    public class _DCellEvents_OnAllowMoveEvent
    {
        public int oldcol; public int oldrow; public int newcol; public int newrow; public bool allow;
        public _DCellEvents_OnAllowMoveEvent(int oldcol, int oldrow, int newcol, int newrow, bool allow) { this.oldcol = oldcol; this.oldrow = oldrow; this.newcol = newcol; this.newrow = newrow; this.allow = allow; }
    }
    /// <summary>
    /// Carries only the page number, pageno, the same name that OnAllowComeToPage2 uses.
    /// </summary>
    public class _DCellEvents_OnNewPageSetupEvent
    {
        public int pageno;
        public _DCellEvents_OnNewPageSetupEvent(int pageno) { this.pageno = pageno; }
    }
}
