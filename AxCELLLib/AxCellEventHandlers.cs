/*
 * Declares the delegate types for handler methods of the cell control's events, one for each event
 * argument type of the same base name in this namespace. Every declaration has the (object sender,
 * args e) shape, so a handler receives the raising object untyped plus an argument object specific
 * to that event. None of them returns a value, so anything a handler must give back has to travel
 * through the argument object or through side effects. Subscribing several handlers to an event of
 * one of these types builds a multicast list that runs in subscription order.
 */
namespace AxCELLLib 
{
    using System.Windows.Forms;

    /// <summary>
    /// Only the argument type changes from one declaration to the next. Each delegate is still its
    /// own type, so a variable of one cannot be assigned from another even when the signatures look
    /// alike. If the argument type is a class, a method declared as (object, object) can still bind
    /// here through parameter contravariance.
    /// </summary>
    public delegate void _DCellEvents_OnAllowChartGuideEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowChartGuideEvent e);

    /// <summary>
    /// This pair names two different argument types, so one method with a concrete second parameter
    /// cannot serve both. Shared logic needs two thin handlers or a common base parameter type.
    /// </summary>
    public delegate void _DCellEvents_OnAllowChartGuideVBSEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowChartGuideVBSEvent e);

    /// <summary>
    /// The numbered variant is a separate type from the unnumbered one on the next declaration.
    /// Wiring a handler to one does nothing for calls raised through the other.
    /// </summary>
    public delegate void _DCellEvents_OnAllowComeToPage2EventHandler(object sender, AxCELLLib._DCellEvents_OnAllowComeToPage2Event e);

    public delegate void _DCellEvents_OnAllowComeToPageEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowComeToPageEvent e);

    public delegate void _DCellEvents_OnAllowDeleteCell2EventHandler(object sender, AxCELLLib._DCellEvents_OnAllowDeleteCell2Event e);

    public delegate void _DCellEvents_OnAllowDeleteCellEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowDeleteCellEvent e);

    public delegate void _DCellEvents_OnAllowEditCellEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowEditCellEvent e);

    public delegate void _DCellEvents_OnAllowEditCellVBSEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowEditCellVBSEvent e);

    public delegate void _DCellEvents_OnAllowInputFormulaEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowInputFormulaEvent e);

    public delegate void _DCellEvents_OnAllowInputFormulaVBSEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowInputFormulaVBSEvent e);

    /// <summary>
    /// Because sender is typed object, a handler that needs the control must cast it. An as-cast
    /// yields null, and a direct cast throws InvalidCastException, when the sender is some other
    /// type.
    /// </summary>
    public delegate void _DCellEvents_OnAllowMoveEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowMoveEvent e);

    public delegate void _DCellEvents_OnAllowMoveVBSEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowMoveVBSEvent e);

    public delegate void _DCellEvents_OnAllowSizeColEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowSizeColEvent e);

    public delegate void _DCellEvents_OnAllowSizeColInGrid2EventHandler(object sender, AxCELLLib._DCellEvents_OnAllowSizeColInGrid2Event e);

    public delegate void _DCellEvents_OnAllowSizeColInGridEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowSizeColInGridEvent e);

    public delegate void _DCellEvents_OnAllowSizeColVBSEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowSizeColVBSEvent e);

    public delegate void _DCellEvents_OnAllowSizeRowEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowSizeRowEvent e);

    public delegate void _DCellEvents_OnAllowSizeRowInGrid2EventHandler(object sender, AxCELLLib._DCellEvents_OnAllowSizeRowInGrid2Event e);

    public delegate void _DCellEvents_OnAllowSizeRowInGridEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowSizeRowInGridEvent e);

    public delegate void _DCellEvents_OnAllowSizeRowVBSEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowSizeRowVBSEvent e);

    public delegate void _DCellEvents_OnAllowSizeSideLabelEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowSizeSideLabelEvent e);

    public delegate void _DCellEvents_OnAllowSizeSideLabelVBSEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowSizeSideLabelVBSEvent e);

    public delegate void _DCellEvents_OnAllowSizeTopLabelEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowSizeTopLabelEvent e);

    public delegate void _DCellEvents_OnAllowSizeTopLabelVBSEventHandler(object sender, AxCELLLib._DCellEvents_OnAllowSizeTopLabelVBSEvent e);

    /// <summary>
    /// The names drop the Allow prefix from here on, but the declaration shape is unchanged. The
    /// rules about distinct types, void return and untyped sender apply the same way.
    /// </summary>
    public delegate void _DCellEvents_OnCellButtonClickedEventHandler(object sender, AxCELLLib._DCellEvents_OnCellButtonClickedEvent e);

    public delegate void _DCellEvents_OnCellChangeEventHandler(object sender, AxCELLLib._DCellEvents_OnCellChangeEvent e);

    public delegate void _DCellEvents_OnCellCheckChangedEventHandler(object sender, AxCELLLib._DCellEvents_OnCellCheckChangedEvent e);

    public delegate void _DCellEvents_OnCellDropSelectedEventHandler(object sender, AxCELLLib._DCellEvents_OnCellDropSelectedEvent e);

    public delegate void _DCellEvents_OnCellRadioChangedEventHandler(object sender, AxCELLLib._DCellEvents_OnCellRadioChangedEvent e);

    public delegate void _DCellEvents_OnCellSpinScrolledEventHandler(object sender, AxCELLLib._DCellEvents_OnCellSpinScrolledEvent e);

    public delegate void _DCellEvents_OnCharDownEventHandler(object sender, AxCELLLib._DCellEvents_OnCharDownEvent e);

    public delegate void _DCellEvents_OnCharDownVBSEventHandler(object sender, AxCELLLib._DCellEvents_OnCharDownVBSEvent e);

    public delegate void _DCellEvents_OnColChangeEventHandler(object sender, AxCELLLib._DCellEvents_OnColChangeEvent e);

    /// <summary>
    /// The delegate returns void, so any result a handler computes, such as an ordering, cannot
    /// come back as a return value. The handler has to store it on the argument object if that type
    /// exposes a place for it.
    /// </summary>
    public delegate void _DCellEvents_OnCompareSortDataEventHandler(object sender, AxCELLLib._DCellEvents_OnCompareSortDataEvent e);

    public delegate void _DCellEvents_OnCompareSortDataVBSEventHandler(object sender, AxCELLLib._DCellEvents_OnCompareSortDataVBSEvent e);

    public delegate void _DCellEvents_OnDClickGridEventHandler(object sender, AxCELLLib._DCellEvents_OnDClickGridEvent e);

    public delegate void _DCellEvents_OnDClickSideLabelEventHandler(object sender, AxCELLLib._DCellEvents_OnDClickSideLabelEvent e);

    public delegate void _DCellEvents_OnDClickTopLabelEventHandler(object sender, AxCELLLib._DCellEvents_OnDClickTopLabelEvent e);

    /// <summary>
    /// If a handler in the invocation list throws, the handlers subscribed after it do not run for
    /// that raise. The exception propagates to whatever code invoked the delegate.
    /// </summary>
    public delegate void _DCellEvents_OnEditErrorEventHandler(object sender, AxCELLLib._DCellEvents_OnEditErrorEvent e);

    public delegate void _DCellEvents_OnEditFinish2EventHandler(object sender, AxCELLLib._DCellEvents_OnEditFinish2Event e);

    public delegate void _DCellEvents_OnEditFinishEventHandler(object sender, AxCELLLib._DCellEvents_OnEditFinishEvent e);

    public delegate void _DCellEvents_OnEndPrintDocEventHandler(object sender, AxCELLLib._DCellEvents_OnEndPrintDocEvent e);

    public delegate void _DCellEvents_OnExecuteUserFunc2EventHandler(object sender, AxCELLLib._DCellEvents_OnExecuteUserFunc2Event e);

    public delegate void _DCellEvents_OnExecuteUserFuncEventHandler(object sender, AxCELLLib._DCellEvents_OnExecuteUserFuncEvent e);

    public delegate void _DCellEvents_OnExecuteUserFuncVBSEventHandler(object sender, AxCELLLib._DCellEvents_OnExecuteUserFuncVBSEvent e);

    /// <summary>
    /// With several subscribers and a void return, each handler sees the same argument instance in
    /// order. If the argument is a mutable class, values a later handler writes overwrite those
    /// written by an earlier one.
    /// </summary>
    public delegate void _DCellEvents_OnGetCellDataEventHandler(object sender, AxCELLLib._DCellEvents_OnGetCellDataEvent e);

    public delegate void _DCellEvents_OnGetCellDataVBSEventHandler(object sender, AxCELLLib._DCellEvents_OnGetCellDataVBSEvent e);

    public delegate void _DCellEvents_OnInputFormula2EventHandler(object sender, AxCELLLib._DCellEvents_OnInputFormula2Event e);

    public delegate void _DCellEvents_OnInputFormulaEventHandler(object sender, AxCELLLib._DCellEvents_OnInputFormulaEvent e);

    /// <summary>
    /// This delegate is declared here with its own argument type. It is a different type from the
    /// Windows Forms key handler delegates, even though the event name is similar.
    /// </summary>
    public delegate void _DCellEvents_OnKeyDownEventHandler(object sender, AxCELLLib._DCellEvents_OnKeyDownEvent e);

    public delegate void _DCellEvents_OnKeyDownVBSEventHandler(object sender, AxCELLLib._DCellEvents_OnKeyDownVBSEvent e);

    public delegate void _DCellEvents_OnLClickCornerEventHandler(object sender, AxCELLLib._DCellEvents_OnLClickCornerEvent e);

    public delegate void _DCellEvents_OnLClickGridEventHandler(object sender, AxCELLLib._DCellEvents_OnLClickGridEvent e);

    public delegate void _DCellEvents_OnLClickSideLabelEventHandler(object sender, AxCELLLib._DCellEvents_OnLClickSideLabelEvent e);

    public delegate void _DCellEvents_OnLClickTopLabelEventHandler(object sender, AxCELLLib._DCellEvents_OnLClickTopLabelEvent e);

    public delegate void _DCellEvents_OnLeftColChangeEventHandler(object sender, AxCELLLib._DCellEvents_OnLeftColChangeEvent e);

    /// <summary>
    /// Invoking an event of this type with no subscribers means invoking a null delegate, which
    /// throws NullReferenceException. Raising code therefore checks for null or uses the ?. Invoke
    /// form.
    /// </summary>
    public delegate void _DCellEvents_OnNewPageSetupEventHandler(object sender, AxCELLLib._DCellEvents_OnNewPageSetupEvent e);

    public delegate void _DCellEvents_OnPageChangeEventHandler(object sender, AxCELLLib._DCellEvents_OnPageChangeEvent e);

    public delegate void _DCellEvents_OnPrint2EventHandler(object sender, AxCELLLib._DCellEvents_OnPrint2Event e);

    public delegate void _DCellEvents_OnPrintEventHandler(object sender, AxCELLLib._DCellEvents_OnPrintEvent e);

    public delegate void _DCellEvents_OnRClickCornerEventHandler(object sender, AxCELLLib._DCellEvents_OnRClickCornerEvent e);

    /// <summary>
    /// Right- and left-click variants for the grid, corners and labels each get their own delegate.
    /// A handler written for one click kind cannot be attached to the other without a separate
    /// method or a contravariant signature.
    /// </summary>
    public delegate void _DCellEvents_OnRClickGridEventHandler(object sender, AxCELLLib._DCellEvents_OnRClickGridEvent e);

    public delegate void _DCellEvents_OnRClickSideLabelEventHandler(object sender, AxCELLLib._DCellEvents_OnRClickSideLabelEvent e);

    public delegate void _DCellEvents_OnRClickTopLabelEventHandler(object sender, AxCELLLib._DCellEvents_OnRClickTopLabelEvent e);

    public delegate void _DCellEvents_OnRowChangeEventHandler(object sender, AxCELLLib._DCellEvents_OnRowChangeEvent e);

    /// <summary>
    /// Any handler bound to this delegate runs synchronously on the thread that raises the event.
    /// Long work inside it delays whatever code raised the event until the handler returns.
    /// </summary>
    public delegate void _DCellEvents_OnSetCellDataEventHandler(object sender, AxCELLLib._DCellEvents_OnSetCellDataEvent e);

    public delegate void _DCellEvents_OnStartPrintDocEventHandler(object sender, AxCELLLib._DCellEvents_OnStartPrintDocEvent e);

    public delegate void _DCellEvents_OnTopRowChangeEventHandler(object sender, AxCELLLib._DCellEvents_OnTopRowChangeEvent e);

    public delegate void _DCellEvents_OnUserFuncGuide2EventHandler(object sender, AxCELLLib._DCellEvents_OnUserFuncGuide2Event e);

    /// <summary>
    /// Unsubscribing with -= removes the last matching entry for the same method and target.
    /// Removing a handler that was never added leaves the list unchanged and throws nothing.
    /// </summary>
    public delegate void _DCellEvents_OnUserFuncGuideEventHandler(object sender, AxCELLLib._DCellEvents_OnUserFuncGuideEvent e);
}
