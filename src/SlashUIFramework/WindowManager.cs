using GameFramework;
using GameSlash;

namespace SlashUIFramework
{
    /// <summary>
    /// Names a form and the way it is managed. SerialID is assigned from outside.
    /// </summary>
    public class UIContext
    {
        public enum UIFormat
        {
            /// <summary>
            /// 普通的Form界面
            /// </summary>
            UI_Form = 0,
            /// <summary>
            /// 战斗界面使用的Form界面,与第一个区别为所有UIForm的数据由BattleWindowManager管理，返回键也由BattleWindow管理
            /// </summary>
            Battle_Form = 1,
            /// <summary>
            /// 通用MessageBox应用的界面
            /// </summary>
            UI_Message = 2,
            /// <summary>
            /// 战斗界面使用的MessageBox界面
            /// </summary>
            Battle_Message = 3,
            /// <summary>
            /// LoadigBar专用的界面管理类
            /// </summary>
            Loading_Form = 4,
        }

        public UIContext(string name, UIFormat format)
        {
            this.Name = name;
            this.Format = format;
        }

        /// 名字
        public string Name { get; private set; }

        public UIFormat Format { get; private set; }

        public int SerialID { get; set; }
    }


    public class WindowData
    {
        /// <summary>
        /// Protected, so only the subclasses below create it. Box and tip data always pass false
        /// for Push.
        /// </summary>
        protected WindowData(WindowManager baseWindowMananger, bool v, object userData)
        {
            this.Manager = baseWindowMananger;
            this.Push = v;
            this.UserData = userData;
        }

        public WindowManager Manager { get; private set; }
        public bool Push { get; private set; }
        /// <summary>
        /// Settable, unlike the other members.
        /// </summary>
        public object UserData { get; set; }
    }

    public class UIWindowData : WindowData
    {
        public UIWindowData(WindowManager windowMananger, bool v, object userData) : base(windowMananger, v, userData)
        {
        }
    }

    public class BoxWindowData : WindowData
    {
        public BoxWindowData(WindowManager windowMananger, object userData) : base(windowMananger, false, userData)
        {
        }
    }
    
    public class TipWindowData : WindowData
    {
        public TipWindowData(WindowManager windowManager, object userData) : base(windowManager, false, userData)
        {
        }
    }
}
