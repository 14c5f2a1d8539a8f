/*
 * Puts one CELLLib.Cell instance inside a WinForms Control so that a form can place it like any
 * other control. Every call on the wrapper goes straight to that instance with the same arguments
 * and return value. The wrapper keeps no copy of grid state, so every read shows the inner control
 * as it is at that moment. The constructor sets the inner control's Sink to an
 * AxCellEventMulticaster built around this wrapper. The internal RaiseOn… methods, callable only
 * from this assembly, invoke the matching public event with the sender and argument object they
 * receive, unchanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AxCELLLib
{
    /// <summary>
    /// Hosts the Cell report control (CELLLib.Cell) on a form: the members the screens call are
    /// handed on to it, and its events come back through AxCellEventMulticaster as the events below.
    /// </summary>
    public class AxCell : Control, ISupportInitialize
    {
        /// <summary>
        /// Created by the field initializer, before the constructor body runs, so it is never null
        /// inside any member. Each AxCell owns exactly one inner control for its whole lifetime,
        /// and nothing in this class replaces it.
        /// </summary>
        private CELLLib.Cell ocx = new CELLLib.Cell();

        /// <summary>
        /// Three steps: fill the host area, attach the event sink, then add the inner control as a
        /// child. Because of Dock = Fill, the inner control follows the wrapper's size, and no
        /// resize handling is needed here.
        /// </summary>
        public AxCell()
        {
            ocx.Dock = DockStyle.Fill;
            // The sink is created with this wrapper, so the RaiseOn… methods below can reach the
            // public events. The sink is assigned before the child is added, so it is already in
            // place when the inner control joins the form.
            ocx.Sink = new AxCellEventMulticaster(this);
            // Without this Add, the inner control would not be a child of the wrapper and would
            // not appear on the form.
            Controls.Add(ocx);
        }

        /// <summary>The designer's saved control state; the hosted control keeps none, so null is fine.</summary>
        public AxHost.State OcxState { get; set; }
        /// <summary>
        /// A plain stored value. Nothing in this class reads it or passes it to the inner control.
        /// </summary>
        public ContainerControl ContainingControl { get; set; }
        /// <summary>
        /// Both are empty, so any ISupportInitialize bracketing has no effect. Property values set
        /// between BeginInit and EndInit take effect at once, because each setter writes straight
        /// to the inner control.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// Rows and Cols are not cached. Every get and set is a live call on the inner control, so
        /// reading a value right after setting it returns whatever the inner control accepted.
        /// </summary>
        public int Rows { get { return ocx.Rows; } set { ocx.Rows = value; } }
        public int Cols { get { return ocx.Cols; } set { ocx.Cols = value; } }
        /// <summary>
        /// The int result comes straight from the inner control. The wrapper neither checks it nor
        /// throws on any value, so the caller must inspect it.
        /// </summary>
        public int DoLogin(string user, int serial, string key) { return ocx.DoLogin(user, serial, key); }
        public void DoOpenFile(string path) { ocx.DoOpenFile(path); }
        /// <summary>
        /// Coordinates are always column first, then row, both here and in every event argument
        /// class. Swapping them addresses the transposed cell without any error from this wrapper.
        /// </summary>
        public void DoSetCellData(int col, int row, object value) { ocx.DoSetCellData(col, row, value); }
        public void DoSetFormula(int col, int row, string formula) { ocx.DoSetFormula(col, row, formula); }
        /// <summary>
        /// None of the setters here triggers recalculation or redraw by itself. After changing data
        /// or formulas, a caller that needs fresh results or a fresh screen must call
        /// DoCalculateAll and DoRedrawAll explicitly.
        /// </summary>
        public void DoCalculateAll() { ocx.DoCalculateAll(); }
        /// <summary>
        /// Both insert methods pass position and count through unchanged. The wrapper adds no range
        /// checks, so any validation of a zero, negative or out-of-range count is left to the inner
        /// control.
        /// </summary>
        public void DoInsertRow(int row, int count) { ocx.DoInsertRow(row, count); }
        public void DoInsertCol(int col, int count) { ocx.DoInsertCol(col, count); }
        /// <summary>
        /// DoCopyArea and DoPaste are meant to be called as a pair in that order. The wrapper holds
        /// no clipboard state itself, so whatever DoCopyArea leaves behind is kept inside the inner
        /// control until DoPaste uses it.
        /// </summary>
        public void DoCopyArea(int col1, int row1, int col2, int row2) { ocx.DoCopyArea(col1, row1, col2, row2); }
        public void DoPaste(int col, int row, bool withFormat) { ocx.DoPaste(col, row, withFormat); }
        /// <summary>
        /// Takes a rectangle given as two corner cells, each written column then row, just as
        /// DoCopyArea does.
        /// </summary>
        public void DoJoinCells(int col1, int row1, int col2, int row2) { ocx.DoJoinCells(col1, row1, col2, row2); }
        public void DoSetColWidth(int col, int width) { ocx.DoSetColWidth(col, width); }
        /// <summary>
        /// The width comes back through the ref parameter, not a return value. The caller's
        /// variable must be assigned before the call, as C# requires for ref arguments, and it
        /// holds the inner control's value afterwards.
        /// </summary>
        public void DoGetColWidth(int col, ref int width) { ocx.DoGetColWidth(col, ref width); }
        /// <summary>
        /// Returns a value instead of using ref. To fit column 3 to its content, a caller can write
        /// DoSetColWidth(3, DoGetColBestWidth(3)).
        /// </summary>
        public int DoGetColBestWidth(int col) { return ocx.DoGetColBestWidth(col); }
        /// <summary>
        /// Unlike DoSetCellData, this read takes a page number as a third coordinate after column
        /// and row, and returns the text as the inner control reports it.
        /// </summary>
        public string DoGetPageCellString(int col, int row, int page) { return ocx.DoGetPageCellString(col, row, page); }
        public void DoClearSelection() { ocx.DoClearSelection(); }
        public void DoRedrawAll() { ocx.DoRedrawAll(); }
        /// <summary>
        /// DoPrint and DoPrintPreview pass the showDialog flag through unchanged. During printing,
        /// the inner control may call back through OnStartPrintDoc, OnEndPrintDoc, OnPrint and
        /// OnPrint2.
        /// </summary>
        public void DoPrint(bool showDialog) { ocx.DoPrint(showDialog); }
        public void DoPrintPreview(bool showDialog) { ocx.DoPrintPreview(showDialog); }
        /// <summary>
        /// The path is passed through unchanged. Any file-system failure comes from the inner
        /// control, because the wrapper catches nothing.
        /// </summary>
        public void DoExportExcelFile(string path) { ocx.DoExportExcelFile(path); }

        /// <summary>
        /// Every event below uses the same pattern: a public event, plus an internal RaiseOn…
        /// method that invokes it. The argument object handed to a raise method is the same
        /// instance every handler receives. Field changes a handler makes, for example to allow,
        /// are therefore visible to the code that raised the event once the raise method returns.
        /// </summary>
        public event _DCellEvents_OnExecuteUserFunc2EventHandler OnExecuteUserFunc2;
        /// <summary>
        /// The null check makes a raise with no subscribers a silent no-op. The sender is passed on
        /// as received, not replaced with this wrapper.
        /// </summary>
        internal void RaiseOnOnExecuteUserFunc2(object sender, _DCellEvents_OnExecuteUserFunc2Event e) { if (OnExecuteUserFunc2 != null) OnExecuteUserFunc2(sender, e); }
        public event _DCellEvents_OnAllowComeToPage2EventHandler OnAllowComeToPage2;
        internal void RaiseOnOnAllowComeToPage2(object sender, _DCellEvents_OnAllowComeToPage2Event e) { if (OnAllowComeToPage2 != null) OnAllowComeToPage2(sender, e); }
        public event _DCellEvents_OnPrint2EventHandler OnPrint2;
        internal void RaiseOnOnPrint2(object sender, _DCellEvents_OnPrint2Event e) { if (OnPrint2 != null) OnPrint2(sender, e); }
        /// <summary>
        /// Events with a "2" suffix use typed fields such as bool or short in their argument
        /// classes. Their counterparts without the suffix often use object for the same value, so a
        /// handler written for one cannot be attached to the other.
        /// </summary>
        public event _DCellEvents_OnInputFormula2EventHandler OnInputFormula2;
        internal void RaiseOnOnInputFormula2(object sender, _DCellEvents_OnInputFormula2Event e) { if (OnInputFormula2 != null) OnInputFormula2(sender, e); }
        public event _DCellEvents_OnEditFinish2EventHandler OnEditFinish2;
        internal void RaiseOnOnEditFinish2(object sender, _DCellEvents_OnEditFinish2Event e) { if (OnEditFinish2 != null) OnEditFinish2(sender, e); }
        public event _DCellEvents_OnUserFuncGuide2EventHandler OnUserFuncGuide2;
        internal void RaiseOnOnUserFuncGuide2(object sender, _DCellEvents_OnUserFuncGuide2Event e) { if (OnUserFuncGuide2 != null) OnUserFuncGuide2(sender, e); }
        public event _DCellEvents_OnAllowSizeRowInGrid2EventHandler OnAllowSizeRowInGrid2;
        internal void RaiseOnOnAllowSizeRowInGrid2(object sender, _DCellEvents_OnAllowSizeRowInGrid2Event e) { if (OnAllowSizeRowInGrid2 != null) OnAllowSizeRowInGrid2(sender, e); }
        public event _DCellEvents_OnAllowSizeColInGrid2EventHandler OnAllowSizeColInGrid2;
        internal void RaiseOnOnAllowSizeColInGrid2(object sender, _DCellEvents_OnAllowSizeColInGrid2Event e) { if (OnAllowSizeColInGrid2 != null) OnAllowSizeColInGrid2(sender, e); }
        public event _DCellEvents_OnAllowDeleteCell2EventHandler OnAllowDeleteCell2;
        internal void RaiseOnOnAllowDeleteCell2(object sender, _DCellEvents_OnAllowDeleteCell2Event e) { if (OnAllowDeleteCell2 != null) OnAllowDeleteCell2(sender, e); }
        public event _DCellEvents_OnEndPrintDocEventHandler OnEndPrintDoc;
        internal void RaiseOnOnEndPrintDoc(object sender, _DCellEvents_OnEndPrintDocEvent e) { if (OnEndPrintDoc != null) OnEndPrintDoc(sender, e); }
        public event _DCellEvents_OnStartPrintDocEventHandler OnStartPrintDoc;
        internal void RaiseOnOnStartPrintDoc(object sender, _DCellEvents_OnStartPrintDocEvent e) { if (OnStartPrintDoc != null) OnStartPrintDoc(sender, e); }
        /// <summary>
        /// Here processed is an object. In OnInputFormula2, processed is a short.
        /// </summary>
        public event _DCellEvents_OnInputFormulaEventHandler OnInputFormula;
        internal void RaiseOnOnInputFormula(object sender, _DCellEvents_OnInputFormulaEvent e) { if (OnInputFormula != null) OnInputFormula(sender, e); }
        public event _DCellEvents_OnCellDropSelectedEventHandler OnCellDropSelected;
        internal void RaiseOnOnCellDropSelected(object sender, _DCellEvents_OnCellDropSelectedEvent e) { if (OnCellDropSelected != null) OnCellDropSelected(sender, e); }
        public event _DCellEvents_OnCellSpinScrolledEventHandler OnCellSpinScrolled;
        internal void RaiseOnOnCellSpinScrolled(object sender, _DCellEvents_OnCellSpinScrolledEvent e) { if (OnCellSpinScrolled != null) OnCellSpinScrolled(sender, e); }
        public event _DCellEvents_OnCellCheckChangedEventHandler OnCellCheckChanged;
        internal void RaiseOnOnCellCheckChanged(object sender, _DCellEvents_OnCellCheckChangedEvent e) { if (OnCellCheckChanged != null) OnCellCheckChanged(sender, e); }
        public event _DCellEvents_OnCellRadioChangedEventHandler OnCellRadioChanged;
        internal void RaiseOnOnCellRadioChanged(object sender, _DCellEvents_OnCellRadioChangedEvent e) { if (OnCellRadioChanged != null) OnCellRadioChanged(sender, e); }
        /// <summary>
        /// The new modifier is required because Control already has a protected OnPrint method.
        /// Outside this class, the name OnPrint refers to this event. WinForms still calls the base
        /// method for its own painting, independent of this event.
        /// </summary>
        public new event _DCellEvents_OnPrintEventHandler OnPrint;
        internal void RaiseOnOnPrint(object sender, _DCellEvents_OnPrintEvent e) { if (OnPrint != null) OnPrint(sender, e); }
        public event _DCellEvents_OnCellButtonClickedEventHandler OnCellButtonClicked;
        internal void RaiseOnOnCellButtonClicked(object sender, _DCellEvents_OnCellButtonClickedEvent e) { if (OnCellButtonClicked != null) OnCellButtonClicked(sender, e); }
        public event _DCellEvents_OnEditFinishEventHandler OnEditFinish;
        internal void RaiseOnOnEditFinish(object sender, _DCellEvents_OnEditFinishEvent e) { if (OnEditFinish != null) OnEditFinish(sender, e); }
        public event _DCellEvents_OnAllowSizeColInGridEventHandler OnAllowSizeColInGrid;
        internal void RaiseOnOnAllowSizeColInGrid(object sender, _DCellEvents_OnAllowSizeColInGridEvent e) { if (OnAllowSizeColInGrid != null) OnAllowSizeColInGrid(sender, e); }
        public event _DCellEvents_OnAllowSizeRowInGridEventHandler OnAllowSizeRowInGrid;
        internal void RaiseOnOnAllowSizeRowInGrid(object sender, _DCellEvents_OnAllowSizeRowInGridEvent e) { if (OnAllowSizeRowInGrid != null) OnAllowSizeRowInGrid(sender, e); }
        public event _DCellEvents_OnUserFuncGuideEventHandler OnUserFuncGuide;
        internal void RaiseOnOnUserFuncGuide(object sender, _DCellEvents_OnUserFuncGuideEvent e) { if (OnUserFuncGuide != null) OnUserFuncGuide(sender, e); }
        public event _DCellEvents_OnSetCellDataEventHandler OnSetCellData;
        internal void RaiseOnOnSetCellData(object sender, _DCellEvents_OnSetCellDataEvent e) { if (OnSetCellData != null) OnSetCellData(sender, e); }
        public event _DCellEvents_OnAllowDeleteCellEventHandler OnAllowDeleteCell;
        internal void RaiseOnOnAllowDeleteCell(object sender, _DCellEvents_OnAllowDeleteCellEvent e) { if (OnAllowDeleteCell != null) OnAllowDeleteCell(sender, e); }
        public event _DCellEvents_OnAllowComeToPageEventHandler OnAllowComeToPage;
        internal void RaiseOnOnAllowComeToPage(object sender, _DCellEvents_OnAllowComeToPageEvent e) { if (OnAllowComeToPage != null) OnAllowComeToPage(sender, e); }
        public event _DCellEvents_OnEditErrorEventHandler OnEditError;
        internal void RaiseOnOnEditError(object sender, _DCellEvents_OnEditErrorEvent e) { if (OnEditError != null) OnEditError(sender, e); }
        public event _DCellEvents_OnAllowEditCellEventHandler OnAllowEditCell;
        internal void RaiseOnOnAllowEditCell(object sender, _DCellEvents_OnAllowEditCellEvent e) { if (OnAllowEditCell != null) OnAllowEditCell(sender, e); }
        /// <summary>
        /// OnCompareSortData carries an int compareresult. The VBS variant below carries it as an
        /// object.
        /// </summary>
        public event _DCellEvents_OnCompareSortDataEventHandler OnCompareSortData;
        internal void RaiseOnOnCompareSortData(object sender, _DCellEvents_OnCompareSortDataEvent e) { if (OnCompareSortData != null) OnCompareSortData(sender, e); }
        public event _DCellEvents_OnCompareSortDataVBSEventHandler OnCompareSortDataVBS;
        internal void RaiseOnOnCompareSortDataVBS(object sender, _DCellEvents_OnCompareSortDataVBSEvent e) { if (OnCompareSortDataVBS != null) OnCompareSortDataVBS(sender, e); }
        public event _DCellEvents_OnGetCellDataVBSEventHandler OnGetCellDataVBS;
        internal void RaiseOnOnGetCellDataVBS(object sender, _DCellEvents_OnGetCellDataVBSEvent e) { if (OnGetCellDataVBS != null) OnGetCellDataVBS(sender, e); }
        public event _DCellEvents_OnExecuteUserFuncVBSEventHandler OnExecuteUserFuncVBS;
        internal void RaiseOnOnExecuteUserFuncVBS(object sender, _DCellEvents_OnExecuteUserFuncVBSEvent e) { if (OnExecuteUserFuncVBS != null) OnExecuteUserFuncVBS(sender, e); }
        public event _DCellEvents_OnCharDownVBSEventHandler OnCharDownVBS;
        internal void RaiseOnOnCharDownVBS(object sender, _DCellEvents_OnCharDownVBSEvent e) { if (OnCharDownVBS != null) OnCharDownVBS(sender, e); }
        public event _DCellEvents_OnKeyDownVBSEventHandler OnKeyDownVBS;
        internal void RaiseOnOnKeyDownVBS(object sender, _DCellEvents_OnKeyDownVBSEvent e) { if (OnKeyDownVBS != null) OnKeyDownVBS(sender, e); }
        public event _DCellEvents_OnAllowChartGuideVBSEventHandler OnAllowChartGuideVBS;
        internal void RaiseOnOnAllowChartGuideVBS(object sender, _DCellEvents_OnAllowChartGuideVBSEvent e) { if (OnAllowChartGuideVBS != null) OnAllowChartGuideVBS(sender, e); }
        public event _DCellEvents_OnAllowInputFormulaVBSEventHandler OnAllowInputFormulaVBS;
        internal void RaiseOnOnAllowInputFormulaVBS(object sender, _DCellEvents_OnAllowInputFormulaVBSEvent e) { if (OnAllowInputFormulaVBS != null) OnAllowInputFormulaVBS(sender, e); }
        public event _DCellEvents_OnAllowSizeSideLabelVBSEventHandler OnAllowSizeSideLabelVBS;
        internal void RaiseOnOnAllowSizeSideLabelVBS(object sender, _DCellEvents_OnAllowSizeSideLabelVBSEvent e) { if (OnAllowSizeSideLabelVBS != null) OnAllowSizeSideLabelVBS(sender, e); }
        public event _DCellEvents_OnAllowSizeTopLabelVBSEventHandler OnAllowSizeTopLabelVBS;
        internal void RaiseOnOnAllowSizeTopLabelVBS(object sender, _DCellEvents_OnAllowSizeTopLabelVBSEvent e) { if (OnAllowSizeTopLabelVBS != null) OnAllowSizeTopLabelVBS(sender, e); }
        public event _DCellEvents_OnAllowSizeColVBSEventHandler OnAllowSizeColVBS;
        internal void RaiseOnOnAllowSizeColVBS(object sender, _DCellEvents_OnAllowSizeColVBSEvent e) { if (OnAllowSizeColVBS != null) OnAllowSizeColVBS(sender, e); }
        public event _DCellEvents_OnAllowSizeRowVBSEventHandler OnAllowSizeRowVBS;
        internal void RaiseOnOnAllowSizeRowVBS(object sender, _DCellEvents_OnAllowSizeRowVBSEvent e) { if (OnAllowSizeRowVBS != null) OnAllowSizeRowVBS(sender, e); }
        public event _DCellEvents_OnAllowMoveVBSEventHandler OnAllowMoveVBS;
        internal void RaiseOnOnAllowMoveVBS(object sender, _DCellEvents_OnAllowMoveVBSEvent e) { if (OnAllowMoveVBS != null) OnAllowMoveVBS(sender, e); }
        public event _DCellEvents_OnAllowEditCellVBSEventHandler OnAllowEditCellVBS;
        internal void RaiseOnOnAllowEditCellVBS(object sender, _DCellEvents_OnAllowEditCellVBSEvent e) { if (OnAllowEditCellVBS != null) OnAllowEditCellVBS(sender, e); }
        /// <summary>
        /// OnGetCellData has a bool changed field. OnGetCellDataVBS and OnSetCellData both use
        /// object for changed.
        /// </summary>
        public event _DCellEvents_OnGetCellDataEventHandler OnGetCellData;
        internal void RaiseOnOnGetCellData(object sender, _DCellEvents_OnGetCellDataEvent e) { if (OnGetCellData != null) OnGetCellData(sender, e); }
        public event _DCellEvents_OnExecuteUserFuncEventHandler OnExecuteUserFunc;
        internal void RaiseOnOnExecuteUserFunc(object sender, _DCellEvents_OnExecuteUserFuncEvent e) { if (OnExecuteUserFunc != null) OnExecuteUserFunc(sender, e); }
        public event _DCellEvents_OnCharDownEventHandler OnCharDown;
        internal void RaiseOnOnCharDown(object sender, _DCellEvents_OnCharDownEvent e) { if (OnCharDown != null) OnCharDown(sender, e); }
        /// <summary>
        /// The new modifier hides Control's protected OnKeyDown method in the same way as OnPrint.
        /// This event carries the inner control's int keycode, not WinForms KeyEventArgs.
        /// </summary>
        public new event _DCellEvents_OnKeyDownEventHandler OnKeyDown;
        internal void RaiseOnOnKeyDown(object sender, _DCellEvents_OnKeyDownEvent e) { if (OnKeyDown != null) OnKeyDown(sender, e); }
        /// <summary>
        /// DblClick, ClickEvent and OnDClickCorner carry no data, so they use plain EventArgs.
        /// </summary>
        public event EventHandler DblClick;
        internal void RaiseOnDblClick(object sender, EventArgs e) { if (DblClick != null) DblClick(sender, e); }
        /// <summary>
        /// Control already has a Click event, so this one has a different name. Subscribing to
        /// Click gets the wrapper's own Control event, not this one.
        /// </summary>
        public event EventHandler ClickEvent;
        internal void RaiseOnClickEvent(object sender, EventArgs e) { if (ClickEvent != null) ClickEvent(sender, e); }
        public event EventHandler OnDClickCorner;
        internal void RaiseOnOnDClickCorner(object sender, EventArgs e) { if (OnDClickCorner != null) OnDClickCorner(sender, e); }
        /// <summary>
        /// The corner, label and grid click events come in D, R and L forms. Only the R and L
        /// argument classes carry updn. The D forms carry just the position, or nothing at all for
        /// the corner.
        /// </summary>
        public event _DCellEvents_OnRClickCornerEventHandler OnRClickCorner;
        internal void RaiseOnOnRClickCorner(object sender, _DCellEvents_OnRClickCornerEvent e) { if (OnRClickCorner != null) OnRClickCorner(sender, e); }
        public event _DCellEvents_OnLClickCornerEventHandler OnLClickCorner;
        internal void RaiseOnOnLClickCorner(object sender, _DCellEvents_OnLClickCornerEvent e) { if (OnLClickCorner != null) OnLClickCorner(sender, e); }
        public event _DCellEvents_OnDClickSideLabelEventHandler OnDClickSideLabel;
        internal void RaiseOnOnDClickSideLabel(object sender, _DCellEvents_OnDClickSideLabelEvent e) { if (OnDClickSideLabel != null) OnDClickSideLabel(sender, e); }
        public event _DCellEvents_OnRClickSideLabelEventHandler OnRClickSideLabel;
        internal void RaiseOnOnRClickSideLabel(object sender, _DCellEvents_OnRClickSideLabelEvent e) { if (OnRClickSideLabel != null) OnRClickSideLabel(sender, e); }
        public event _DCellEvents_OnLClickSideLabelEventHandler OnLClickSideLabel;
        internal void RaiseOnOnLClickSideLabel(object sender, _DCellEvents_OnLClickSideLabelEvent e) { if (OnLClickSideLabel != null) OnLClickSideLabel(sender, e); }
        public event _DCellEvents_OnDClickTopLabelEventHandler OnDClickTopLabel;
        internal void RaiseOnOnDClickTopLabel(object sender, _DCellEvents_OnDClickTopLabelEvent e) { if (OnDClickTopLabel != null) OnDClickTopLabel(sender, e); }
        public event _DCellEvents_OnRClickTopLabelEventHandler OnRClickTopLabel;
        internal void RaiseOnOnRClickTopLabel(object sender, _DCellEvents_OnRClickTopLabelEvent e) { if (OnRClickTopLabel != null) OnRClickTopLabel(sender, e); }
        public event _DCellEvents_OnLClickTopLabelEventHandler OnLClickTopLabel;
        internal void RaiseOnOnLClickTopLabel(object sender, _DCellEvents_OnLClickTopLabelEvent e) { if (OnLClickTopLabel != null) OnLClickTopLabel(sender, e); }
        public event _DCellEvents_OnDClickGridEventHandler OnDClickGrid;
        internal void RaiseOnOnDClickGrid(object sender, _DCellEvents_OnDClickGridEvent e) { if (OnDClickGrid != null) OnDClickGrid(sender, e); }
        public event _DCellEvents_OnRClickGridEventHandler OnRClickGrid;
        internal void RaiseOnOnRClickGrid(object sender, _DCellEvents_OnRClickGridEvent e) { if (OnRClickGrid != null) OnRClickGrid(sender, e); }
        public event _DCellEvents_OnLClickGridEventHandler OnLClickGrid;
        internal void RaiseOnOnLClickGrid(object sender, _DCellEvents_OnLClickGridEvent e) { if (OnLClickGrid != null) OnLClickGrid(sender, e); }
        public event _DCellEvents_OnAllowChartGuideEventHandler OnAllowChartGuide;
        internal void RaiseOnOnAllowChartGuide(object sender, _DCellEvents_OnAllowChartGuideEvent e) { if (OnAllowChartGuide != null) OnAllowChartGuide(sender, e); }
        public event _DCellEvents_OnAllowInputFormulaEventHandler OnAllowInputFormula;
        internal void RaiseOnOnAllowInputFormula(object sender, _DCellEvents_OnAllowInputFormulaEvent e) { if (OnAllowInputFormula != null) OnAllowInputFormula(sender, e); }
        /// <summary>
        /// The position-change events below (page, top row, left column, cell, row, column) report
        /// the value before and after as separate fields, with old first and new second.
        /// </summary>
        public event _DCellEvents_OnPageChangeEventHandler OnPageChange;
        internal void RaiseOnOnPageChange(object sender, _DCellEvents_OnPageChangeEvent e) { if (OnPageChange != null) OnPageChange(sender, e); }
        public event _DCellEvents_OnTopRowChangeEventHandler OnTopRowChange;
        internal void RaiseOnOnTopRowChange(object sender, _DCellEvents_OnTopRowChangeEvent e) { if (OnTopRowChange != null) OnTopRowChange(sender, e); }
        public event _DCellEvents_OnLeftColChangeEventHandler OnLeftColChange;
        internal void RaiseOnOnLeftColChange(object sender, _DCellEvents_OnLeftColChangeEvent e) { if (OnLeftColChange != null) OnLeftColChange(sender, e); }
        public event _DCellEvents_OnCellChangeEventHandler OnCellChange;
        internal void RaiseOnOnCellChange(object sender, _DCellEvents_OnCellChangeEvent e) { if (OnCellChange != null) OnCellChange(sender, e); }
        public event _DCellEvents_OnRowChangeEventHandler OnRowChange;
        internal void RaiseOnOnRowChange(object sender, _DCellEvents_OnRowChangeEvent e) { if (OnRowChange != null) OnRowChange(sender, e); }
        public event _DCellEvents_OnColChangeEventHandler OnColChange;
        internal void RaiseOnOnColChange(object sender, _DCellEvents_OnColChangeEvent e) { if (OnColChange != null) OnColChange(sender, e); }
        public event _DCellEvents_OnAllowSizeSideLabelEventHandler OnAllowSizeSideLabel;
        internal void RaiseOnOnAllowSizeSideLabel(object sender, _DCellEvents_OnAllowSizeSideLabelEvent e) { if (OnAllowSizeSideLabel != null) OnAllowSizeSideLabel(sender, e); }
        public event _DCellEvents_OnAllowSizeTopLabelEventHandler OnAllowSizeTopLabel;
        internal void RaiseOnOnAllowSizeTopLabel(object sender, _DCellEvents_OnAllowSizeTopLabelEvent e) { if (OnAllowSizeTopLabel != null) OnAllowSizeTopLabel(sender, e); }
        public event _DCellEvents_OnAllowSizeColEventHandler OnAllowSizeCol;
        internal void RaiseOnOnAllowSizeCol(object sender, _DCellEvents_OnAllowSizeColEvent e) { if (OnAllowSizeCol != null) OnAllowSizeCol(sender, e); }
        public event _DCellEvents_OnAllowSizeRowEventHandler OnAllowSizeRow;
        internal void RaiseOnOnAllowSizeRow(object sender, _DCellEvents_OnAllowSizeRowEvent e) { if (OnAllowSizeRow != null) OnAllowSizeRow(sender, e); }
        public event _DCellEvents_OnAllowMoveEventHandler OnAllowMove;
        internal void RaiseOnOnAllowMove(object sender, _DCellEvents_OnAllowMoveEvent e) { if (OnAllowMove != null) OnAllowMove(sender, e); }
        /// <summary>
        /// This is the last event in the list. It carries only a page number, pageno, the same
        /// field name OnAllowComeToPage2 uses.
        /// </summary>
        public event _DCellEvents_OnNewPageSetupEventHandler OnNewPageSetup;
        internal void RaiseOnOnNewPageSetup(object sender, _DCellEvents_OnNewPageSetupEvent e) { if (OnNewPageSetup != null) OnNewPageSetup(sender, e); }
    }
}
