namespace Alsanor.Futurama
{
    using Alsanor.Strange.Mediators;
    using TMPro;
    using UnityEngine;

    /// <summary>
    /// The inbox badge with the number of waiting requests.
    /// </summary>
    public class RequestCountView : MediatableView, IRequestCountView
    {
        #region Inspector Properties

        public TextMeshProUGUI requestCountLabel;
        public GameObject requestCounter;

        #endregion

        #region Public Methods

        /// <summary>
        /// The label is always updated, but the badge is hidden at zero.
        /// </summary>
        public void SetRequestCount(int count)
        {
            requestCountLabel.text = count.ToString();
            requestCounter.SetActive(count > 0);
        }
        #endregion
    }
}
