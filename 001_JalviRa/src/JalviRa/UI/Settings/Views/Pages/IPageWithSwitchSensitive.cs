namespace JalviRa.UI.Settings.Views.Pages
{
    /// <summary>
    /// Pages notified when they are entered or left.
    /// </summary>
    public interface IPageWithSwitchSensitive
    {
        /// <summary>
        /// 进入到某个子页面中
        /// </summary>
        void OnEnter();

        /// <summary>
        /// 从子页面离开
        /// </summary>
        void OnLeave();
    }
}
