/// <summary>
/// Runs coroutines for objects that may be inactive or about to be disabled
/// (Singleton&lt;IEnumeratorHelper&gt;.Instance.StartCoroutine(...)); a coroutine started here is
/// not stopped when the view that asked for it hides.
/// </summary>
public class IEnumeratorHelper : Singleton<IEnumeratorHelper>
{
}
