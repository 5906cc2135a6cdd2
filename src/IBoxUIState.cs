/*
 * One state of a task box button. BoxUI calls SetState when the state becomes current,
 * UpdateState every frame while it is, and OnBtnDown when the box's button is pressed.
 */
public interface IBoxUIState
{
    void SetState();

    void UpdateState();

    void OnBtnDown();
}
