using System;

/// <summary>
/// A button that adds its amount; its clicks raise ThisClicked with the AmountButton.
/// </summary>
public class AmountButton : UIButton
{
    public double amount;
    public new event Action<AmountButton> ThisClicked;

    protected override void OnClicked() {
        base.OnClicked();
        if (ThisClicked != null) ThisClicked(this);
    }
}
