// Closing a fire escape plan view asks first, since its view-specific data goes with it.
using System.Linq;

public class ViewTests
{
    [Fact]
    public void ClosingAnEscapePlanViewAsksAndCancelKeepsItOpen()
    {
        Host.Run(() =>
        {
            var window = (Form)Plan.OpenEscapePlanView().ViewForm;

            UserInput.AnswerDialog<Form>(window.Close, "Cancel");
            Assert.True(window.Visible);

            UserInput.AnswerDialog<Form>(window.Close, "OK");
            Assert.True(window.IsDisposed);
        });
    }
}
