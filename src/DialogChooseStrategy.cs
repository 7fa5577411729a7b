using UnityEngine;

/// <summary>
/// allows for player to select a half inning strategy
/// </summary>
public class DialogChooseStrategy : UIDialog {
    /// <summary>
    /// title of menu
    /// </summary>
    public UILabel titleLabel;

    /// <summary>
    /// text below title
    /// </summary>
    public UILabel text1Label;

    /// <summary>
    /// text under text1
    /// </summary>
    public UILabel text2Label;

    /// <summary>
    /// first strategy label
    /// </summary>
    public UILabel strategy1Label;

    /// <summary>
    /// second strategy label
    /// </summary>
    public UILabel strategy2Label;

    /// <summary>
    /// third strategy label
    /// </summary>
    public UILabel strategy3Label;

    /// <summary>
    /// fourth strategy label
    /// </summary>
    public UILabel strategy4Label;

    /// <summary>
    /// steal option gameobject
    /// </summary>
    public GameObject stealOption;

    /// <summary>
    /// bunt option gameobject
    /// </summary>
    public GameObject buntOption;

    /// <summary>
    /// pinch hitter option gameobject
    /// </summary>
    public GameObject pinchHitOption;

    /// <summary>
    /// callback for first strategy
    /// </summary>
    private System.Action strategy1action;

    /// <summary>
    /// callback for second strategy
    /// </summary>
    private System.Action strategy2action;

    /// <summary>
    /// callback for third strategy
    /// </summary>
    private System.Action strategy3action;

    /// <summary>
    /// callback for fourth strategy
    /// </summary>
    private System.Action strategy4action;

    /// <summary>
    /// setup strategy menu
    /// </summary>
    /// <param name="_title">title of strategy menu</param>
    /// <param name="_text1">text under title</param>
    /// <param name="_text2">text under text1</param>
    /// <param name="_strategy1title">first strategy text</param>
    /// <param name="_strategy1action">first strategy callback</param>
    /// <param name="_strategy2title">second strategy text</param>
    /// <param name="_strategy2action">second strategy callback</param>
    /// <param name="_strategy3title">third strategy text</param>
    /// <param name="_strategy3action">third strategy callback</param>
    /// <param name="_strategy4title">fourth strategy text</param>
    /// <param name="_strategy4action">fourth strategy callback</param>
    /// <param name="showSteal">should steal be shown</param>
    /// <param name="showBunt">should bunt be shown</param>
    /// <param name="showPinchHit">should pinch hitters be shown</param>
    public void Setup(string _title, string _text1, string _text2, string _strategy1title, System.Action _strategy1action, string _strategy2title, System.Action _strategy2action, string _strategy3title, System.Action _strategy3action, string _strategy4title, System.Action _strategy4action, bool showSteal, bool showBunt, bool showPinchHit) {
        //set labels
        if (titleLabel != null) {
            // Texts are shown as passed, with no localization here; callers must supply already
            // translated strings.
            titleLabel.text = _title;
        }
        if (text1Label != null) {
            text1Label.text = _text1;
        }
        if (text2Label != null) {
            text2Label.text = _text2;
        }
        if (strategy1Label != null) {
            strategy1Label.text = _strategy1title;
        }
        if (strategy2Label != null) {
            strategy2Label.text = _strategy2title;
        }
        if (strategy3Label != null) {
            strategy3Label.text = _strategy3title;
        }
        if (strategy4Label != null) {
            strategy4Label.text = _strategy4title;
        }

        //set callbacks
        strategy1action = _strategy1action;
        // Callbacks may be null; the matching button then only dismisses the dialog.
        strategy2action = _strategy2action;
        strategy3action = _strategy3action;
        strategy4action = _strategy4action;

        //steal option
        if (showSteal) {
            // Unlike the labels, these three objects are not null checked, so each must be
            // assigned in the prefab or Setup throws.
            stealOption.SetActive(true);
        } else {
            stealOption.SetActive(false);
        }

        //bunt option
        if (showBunt) {
            buntOption.SetActive(true);
        } else {
            buntOption.SetActive(false);
        }

        //pinch hitter option
        if (showPinchHit) {
            pinchHitOption.SetActive(true);
        } else {
            pinchHitOption.SetActive(false);
        }
    }

    /// <summary>
    /// callback to first strategy menu button
    /// </summary>
    public void Strategy1Action() {
        // ProposeClick may refuse the click; the handler then returns with no callback and no
        // dismiss, leaving the dialog open.
        if (!HUDController.Instance.ProposeClick(gameObject.collider)){
            return;
        }
        // The chosen strategy runs before Dismiss, so it acts while this dialog is still the
        // current one.
        if (strategy1action != null) {
            strategy1action();
        }

        if (controller) {
            controller.Dismiss();
        }
    }

    /// <summary>
    /// callback for the second strategy menu button
    /// </summary>
    public void Strategy2Action() {
        // Same click gate as the first strategy button.
        if (!HUDController.Instance.ProposeClick(gameObject.collider)){
            return;
        }
        if (strategy2action != null) {
            strategy2action();
        }

        if (controller) {
            controller.Dismiss();
        }
    }

    /// <summary>
    /// callback for the third strategy menu button
    /// </summary>
    public void Strategy3Action() {
        // Same click gate as the first strategy button.
        if (!HUDController.Instance.ProposeClick(gameObject.collider)){
            return;
        }
        if (strategy3action != null) {
            strategy3action();
        }
        if (controller) {
            controller.Dismiss();
        }
    }

    /// <summary>
    /// callback for the fourth strategy menu button
    /// </summary>
    public void Strategy4Action() {
        // Same click gate as the first strategy button.
        if (!HUDController.Instance.ProposeClick(gameObject.collider)){
            return;
        }
        if (strategy4action != null) {
            strategy4action();
        }
        if (controller) {
            controller.Dismiss();
        }
    }
}
