// Stands in for the CELLLib type library's event interface (_DCellEvents) of the "Cell" report
// component: the calls the control makes to its event sink, exactly as AxCellEventMulticaster
// (AxCELLLib/) implements them.
namespace CELLLib
{
    /// <summary>
    /// Declares the callbacks the Cell control makes to its event sink: clicks on the grid, labels
    /// and corner, changes of cell, row, column and page, and editing, sizing, moving, printing,
    /// sorting and user-function requests. Handlers answer through ref parameters such as allow,
    /// valid, processed and the result arguments. Many events appear twice, once with typed ref
    /// arguments and once with ref object, for example OnPrint2 and OnPrint, or OnAllowEditCell and
    /// OnAllowEditCellVBS.
    /// </summary>
    public interface _DCellEvents
    {
        void OnExecuteUserFunc2(string name, short retype, short paranum, ref string resultstr);
        void OnAllowComeToPage2(int pageno, ref bool allow);
        void OnPrint2(ref short processed);
        void OnInputFormula2(ref short processed);
        void OnEditFinish2(int col, int row, string text, ref bool valid);
        void OnUserFuncGuide2(int parent, string funcname, ref string guidestring);
        void OnAllowSizeRowInGrid2(int col, int row, ref bool allow);
        void OnAllowSizeColInGrid2(int col, int row, ref bool allow);
        void OnAllowDeleteCell2(int col, int row, ref bool allow);
        void OnEndPrintDoc(int handle);
        void OnStartPrintDoc(int handle);
        void OnInputFormula(ref object processed);
        void OnCellDropSelected(int col, int row);
        void OnCellSpinScrolled(int col, int row);
        void OnCellCheckChanged(int col, int row);
        void OnCellRadioChanged(int col, int row);
        void OnPrint(ref object processed);
        void OnCellButtonClicked(int col, int row);
        void OnEditFinish(int col, int row, string str, ref object valid);
        void OnAllowSizeColInGrid(int col, int row, ref object allow);
        void OnAllowSizeRowInGrid(int col, int row, ref object allow);
        void OnUserFuncGuide(int parent, string funcname, ref object guidestring);
        void OnSetCellData(int col, int row, ref object data, ref object changed);
        void OnAllowDeleteCell(int col, int row, ref object allow);
        void OnAllowComeToPage(int page, ref object allow);
        void OnEditError(int col, int row, object text);
        void OnAllowEditCell(int col, int row, ref bool allow);
        void OnCompareSortData(object data1, object data2, ref int compareresult);
        void OnCompareSortDataVBS(object data1, object data2, ref object compareresult);
        void OnGetCellDataVBS(int col, int row, ref object data, ref object changed);
        void OnExecuteUserFuncVBS(string name, int rttype, int paranum, string paratype, ref object funcResult);
        void OnCharDownVBS(ref object charcode);
        void OnKeyDownVBS(ref object keycode);
        void OnAllowChartGuideVBS(int col, int row, ref object allow);
        void OnAllowInputFormulaVBS(int col, int row, ref object allow);
        void OnAllowSizeSideLabelVBS(ref object allow);
        void OnAllowSizeTopLabelVBS(ref object allow);
        void OnAllowSizeColVBS(int col, ref object allow);
        void OnAllowSizeRowVBS(int row, ref object allow);
        void OnAllowMoveVBS(int oldcol, int oldrow, int newcol, int newrow, ref object allow);
        void OnAllowEditCellVBS(int col, int row, ref object allow);
        void OnGetCellData(int col, int row, ref object data, ref bool changed);
        void OnExecuteUserFunc(string name, short rettype, short paranum, ref int paratype, ref object funcResult);
        void OnCharDown(ref int charcode);
        void OnKeyDown(ref int keycode);
        void DblClick();
        void Click();
        void OnDClickCorner();
        void OnRClickCorner(bool updn);
        void OnLClickCorner(bool updn);
        void OnDClickSideLabel(int row);
        void OnRClickSideLabel(int row, bool updn);
        void OnLClickSideLabel(int row, bool updn);
        void OnDClickTopLabel(int col);
        void OnRClickTopLabel(int col, bool updn);
        void OnLClickTopLabel(int col, bool updn);
        void OnDClickGrid(int col, int row);
        void OnRClickGrid(int col, int row, bool updn);
        void OnLClickGrid(int col, int row, bool updn);
        void OnAllowChartGuide(int col, int row, ref bool allow);
        void OnAllowInputFormula(int col, int row, ref bool allow);
        void OnPageChange(int oldpage, int newpage);
        void OnTopRowChange(int oldrow, int newrow);
        void OnLeftColChange(int oldcol, int newcol);
        void OnCellChange(int oldcol, int oldrow, int newcol, int newrow);
        void OnRowChange(int oldrow, int newrow);
        void OnColChange(int oldcol, int newcol);
        void OnAllowSizeSideLabel(ref bool allow);
        void OnAllowSizeTopLabel(ref bool allow);
        void OnAllowSizeCol(int col, ref bool allow);
        void OnAllowSizeRow(int row, ref bool allow);
        void OnAllowMove(int oldcol, int oldrow, int newcol, int newrow, ref bool allow);
        void OnNewPageSetup(int pageno);
    }
}
