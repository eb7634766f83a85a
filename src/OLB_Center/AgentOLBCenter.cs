/*
 * Keeps one shared agent that creates a UI controller in RunOLB_Center and passes later
 * notifications to it, so notifications sent before RunOLB_Center are dropped.
 */
namespace OLB_Center
{
    using System;
    using System.Windows.Forms;

    public sealed class AgentOLBCenter
    {
        
        /// <summary>
        /// Replaced on every RunOLB_Center call, so notifications reach the most recently created
        /// controller.
        /// </summary>
        private UIMasterController_OLBCenter m_ctrl;
        private static readonly  AgentOLBCenter instance = new AgentOLBCenter();
        
        // Constructor
        public AgentOLBCenter()
        {
        }
        public  static AgentOLBCenter GetInstance
        {
            get
            {
                return instance;
            }
        }
        
       
        public IntPtr RunOLB_Center(String strSchema, String strXMLData, Int64 nVal)
        {

            try
            {
                m_ctrl = new UIMasterController_OLBCenter();
                return m_ctrl.RunOLB_Center(strSchema, strXMLData, nVal);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            // Reached only after construction or the controller call threw and the message box was
            // shown.
            return IntPtr.Zero;
        }
        
        public int HandleNotification(String strSchema, String strXMLData)
        {
            // Null until RunOLB_Center runs, so the notification is ignored; 0 is returned either
            // way.
            if (m_ctrl != null)
                m_ctrl.HandleNotification(strSchema, strXMLData);

            return 0;
        }
        public int DisplayError(String strError)
        {
            MessageBox.Show(strError);
            return 0;
        }

    }
}
