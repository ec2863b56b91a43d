/*
 * Contract for one UI automation step that reports its outcome.
 */
namespace AutoRequestToolEnCode.AutoDoWork
{
  public  interface IAutoActionCommand
    {
        Model.ExecuteState AutoExcute();
    }
}
