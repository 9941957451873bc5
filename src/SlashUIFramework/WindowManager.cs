/*
 * Tracks forms by UIContext and opens each one in the UI group that matches its format. Pushed
 * windows form a stack in which only the top form is open. Push closes the old top and Pop opens
 * it again, both with their stored user data. Message boxes sit in a separate list so Clear can
 * close them. Each open stores the new serial id on its context, and later closes use that id.
 */
using System.Collections.Generic;
using Game;
using Game.GameFramework.Extensions.UI;
using GameFramework;
using GameSlash;

namespace SlashUIFramework
{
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

        /// <summary>
        /// Name is both the asset name and the key for GetUIFormAsset. Format picks the UI group.
        /// </summary>
        public UIContext(string name, UIFormat format)
        {
            this.Name = name;
            this.Format = format;
        }

        /// 名字
        public string Name { get; private set; }

        public UIFormat Format { get; private set; }

        /// <summary>
        /// This is written by WindowManager on every open, so reusing one context overwrites the id
        /// from its earlier open.
        /// </summary>
        public int SerialID { get; set; }
    }


    public class WindowData
    {
        /// <summary>
        /// Push is true only for forms opened by WindowManager.Push. BoxWindowData, TipWindowData
        /// and forms reopened by Pop get false.
        /// </summary>
        protected WindowData(WindowManager baseWindowMananger, bool push, object userData)
        {
            this.Manager = baseWindowMananger;
            this.Push = push;
            this.UserData = userData;
        }

        public WindowManager Manager { get; private set; }
        public bool Push { get; private set; }
        public object UserData { get; set; }
    }

    public class UIWindowData : WindowData
    {
        public UIWindowData(WindowManager windowMananger, bool push, object userData) : base(windowMananger, push, userData)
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


    /// <summary>
    /// Opens forms through GameEntry.UI, each in the group of its context's format. Pushed forms
    /// make a stack of which only the top is open; message boxes, tips and the loading screen open
    /// over it.
    /// </summary>
    public abstract class WindowManager
    {
        /// <summary>
        /// Each entry pairs a context with the user data its form is reopened with.
        /// </summary>
        private readonly Stack<(UIContext Context, object UserData)> m_Windows = new Stack<(UIContext, object)>();
        /// <summary>
        /// Contexts opened through Show; only CloseMessageBox and Clear remove them.
        /// </summary>
        private readonly List<UIContext> m_Shown = new List<UIContext>();

        /// <summary>
        /// Closes the current top, which Pop opens again with the same user data.
        /// </summary>
        public void Push(UIContext context, object userData = null)
        {
            if (m_Windows.Count > 0)
            {
                GameEntry.UI.CloseUIForm(m_Windows.Peek().Context.SerialID);
            }

            m_Windows.Push((context, userData));
            Open(context, new UIWindowData(this, true, userData));
        }

        public void Pop()
        {
            // The stack must not be empty, or Stack.Pop throws.
            GameEntry.UI.CloseUIForm(m_Windows.Pop().Context.SerialID);
            if (m_Windows.Count > 0)
            {
                (UIContext context, object userData) = m_Windows.Peek();
                Open(context, new UIWindowData(this, false, userData));
            }
        }

        public void ShowMessageBox(UIContext context, object userData = null)
        {
            Show(context, new BoxWindowData(this, userData));
        }

        /// <summary>
        /// The form gets the array itself as UserData.
        /// </summary>
        public void ShowMessageBox(UIContext context, params object[] args)
        {
            // A lone null argument binds to this overload, because object[] is the more specific
            // type. The form then gets null.
            Show(context, new BoxWindowData(this, args));
        }

        /// <summary>
        /// Also closes a box that another manager opened.
        /// </summary>
        public void CloseMessageBox(UGuiFormLogic form)
        {
            int serialId = form.UIForm.SerialId;
            m_Shown.RemoveAll(context => context.SerialID == serialId);
            GameEntry.UI.CloseUIForm(serialId);
        }

        /// <summary>
        /// Closes every form of this manager, those still loading included.
        /// </summary>
        public void Clear()
        {
            foreach (UIContext context in m_Shown.ToArray())
            {
                GameEntry.UI.CloseUIForm(context.SerialID);
            }

            if (m_Windows.Count > 0)
            {
                // Only the top needs closing, since Push already closed the entries below it.
                GameEntry.UI.CloseUIForm(m_Windows.Peek().Context.SerialID);
            }

            m_Shown.Clear();
            m_Windows.Clear();
        }

        protected void Show(UIContext context, WindowData windowData)
        {
            m_Shown.Add(context);
            Open(context, windowData);
        }

        private void Open(UIContext context, WindowData windowData)
        {
            context.SerialID = GameEntry.UI.OpenUIForm(GameSlash.Utility.Asset.GetUIFormAsset(context.Name), GroupOf(context.Format), windowData);
        }

        /// <summary>
        /// Both message formats map to the Pop group and Loading_Form to Loading. UI_Form,
        /// Battle_Form and any other value map to UI.
        /// </summary>
        private static string GroupOf(UIContext.UIFormat format)
        {
            switch (format)
            {
                case UIContext.UIFormat.UI_Message:
                case UIContext.UIFormat.Battle_Message:
                    return GameConst.Pop;
                case UIContext.UIFormat.Loading_Form:
                    return GameConst.Loading;
                default:
                    return GameConst.UI;
            }
        }
    }
}
