/*
 * One kind of offer an assistant banner can show. AssistantUI hands the state itself and the
 * offer's data to Init, and forwards presses of the banner's use button to OnBtnUseDown.
 */
public interface IAssistantState
{
    void Init(AssistantUI ui, object data);

    void OnBtnUseDown();
}
