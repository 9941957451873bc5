/*
 * Tests the window stack and the loading mask. StackTestForm is attached to prefab files written
 * to disk, and it records the last form opened and the WindowData it got. The first test builds a
 * GameEntry by hand, with event, resource and UI components and two UI groups set by reflection.
 * It then pushes, pops, shows a message box and closes it through BaseWindowMananger.Instance,
 * advancing frames between steps. The second test makes a mask controller inside a GameSession and
 * checks how closing it while it opens and showing it again affect IsHold and raycast blocking.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Game.GameFramework.Extensions.UI;
using GameSlash;
using SlashUIFramework;
using UnityEngine;
using UnityGameFramework.Runtime;
using Xunit;

namespace Tests
{
    /// <summary>Records the form opened last and the window data it got.</summary>
    public class StackTestForm : UGuiFormLogic
    {
        /// <summary>
        /// The field is static so the test can reach the form that the framework created, and each
        /// open overwrites it.
        /// </summary>
        public static StackTestForm Last;
        public WindowData Data;

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // The cast fails for any userData that is not WindowData; the test then checks which
            // subtype it was.
            Data = (WindowData)userData;
            Last = this;
        }
    }

    public class WindowManagerTests
    {
        [Fact]
        public void PushPopAndMessageBoxOpenAndCloseTheRightForms()
        {
            Engine.Reset();
            string temp = Path.Combine(Path.GetTempPath(), "slash-tests-" + Guid.NewGuid());
            Application.persistentDataPath = temp;
            string forms = Path.Combine(temp, "Assets/GameMain/UI/UIForms");
            Directory.CreateDirectory(forms);
            foreach (string name in new[] { "Screen", "Box" })
            {
                // Each prefab is a small JSON description of a rect object named after the form,
                // carrying UIForm and StackTestForm components.
                File.WriteAllText(Path.Combine(forms, name + ".prefab"),
                    "{\"name\": \"" + name + "\", \"rect\": true, \"components\": [{\"type\": \"UIForm\"}, {\"type\": \"StackTestForm\"}]}");
            }

            string root = AssetLoader.Root;
            // The loader reads assets from the temp folder during the test, and the finally block
            // restores the old root for later tests.
            AssetLoader.Root = temp;
            try
            {
                var entry = new GameObject("GameEntry");
                entry.AddComponent<EventComponent>();
                entry.AddComponent<ResourceComponent>();
                UIComponent ui = entry.AddComponent<UIComponent>();
                // Private fields of the UI component are filled by reflection before GameEntry is
                // added and the first frame runs.
                Set(ui, "m_UIGroupHelperTypeName", "Game.GameFramework.Extensions.UI.UGuiGroupHelper");
                // Pushed screens open in "ui" at depth 0 and message boxes in "pop" at depth 1, as
                // the later assertions check.
                Set(ui, "m_UIGroups", new[]
                {
                    new UIGroupInfo { Name = "ui", Depth = 0 },
                    new UIGroupInfo { Name = "pop", Depth = 1 },
                });
                entry.AddComponent<GameEntry>();
                Engine.Frame();

                WindowManager manager = BaseWindowMananger.Instance;
                var first = new UIContext("Screen", UIContext.UIFormat.UI_Form);
                var second = new UIContext("Box", UIContext.UIFormat.UI_Form);
                manager.Push(first, 7);
                Engine.Frame();
                manager.Push(second, 8);
                Engine.Frame();
                // After the second push only the top form is open: pushing closed the first
                // screen.
                Assert.False(GameEntry.UI.HasUIForm(first.SerialID));
                Assert.True(GameEntry.UI.HasUIForm(second.SerialID));

                // Pop closes the top form and reopens the one below, which gets its original user
                // data 7 wrapped in UIWindowData.
                manager.Pop();
                Engine.Frame();
                Assert.False(GameEntry.UI.HasUIForm(second.SerialID));
                Assert.True(GameEntry.UI.HasUIForm(first.SerialID));
                Assert.IsType<UIWindowData>(StackTestForm.Last.Data);
                Assert.Equal(7, StackTestForm.Last.Data.UserData);
                Assert.Equal("ui", StackTestForm.Last.UIForm.UIGroup.Name);

                var box = new UIContext("Box", UIContext.UIFormat.UI_Message);
                // A UI_Message context opens in the pop group with BoxWindowData, and the stacked
                // screen stays open beneath it.
                manager.ShowMessageBox(box, "payload");
                Engine.Frame();
                StackTestForm boxForm = StackTestForm.Last;
                Assert.True(GameEntry.UI.HasUIForm(box.SerialID));
                Assert.Equal("pop", boxForm.UIForm.UIGroup.Name);
                Assert.IsType<BoxWindowData>(boxForm.Data);
                Assert.Equal("payload", boxForm.Data.UserData);

                // No frame passes before the checks, so closing the box takes effect at once and
                // leaves the stacked screen open.
                manager.CloseMessageBox(boxForm);
                Assert.False(GameEntry.UI.HasUIForm(box.SerialID));
                Assert.True(GameEntry.UI.HasUIForm(first.SerialID));

                // Clear closes the screen that is still on the stack.
                manager.Clear();
                Assert.False(GameEntry.UI.HasUIForm(first.SerialID));
            }
            finally
            {
                AssetLoader.Root = root;
            }
        }

        [Fact]
        public void TheMaskClosedWhileItOpensBlocksNothingAndShowingItAgainHoldsIt()
        {
            using (var game = new GameSession())
            {
                // The controller as the game's first use makes it, listening to this session's events.
                var mask = MaskUIController.Instance = (MaskUIController)Activator.CreateInstance(typeof(MaskUIController), true);
                // Two shows and then one close, all before the form has opened, leave the mask not
                // held and not blocking raycasts once 0.1 s has passed.
                mask.ShowMask();
                mask.ShowMask();
                mask.CloseMask();
                game.Run("wait 0.1");
                var form = Engine.SceneRoots.SelectMany(root => root.GetComponentsInChildren<MaskUIForm>()).Single();
                Assert.False(mask.IsHold);
                Assert.False(form.GetComponent<CanvasGroup>().blocksRaycasts);

                // Once the form exists, a single show holds the mask at once and blocks raycasts.
                mask.ShowMask();
                Assert.True(mask.IsHold);
                Assert.True(form.GetComponent<CanvasGroup>().blocksRaycasts);
                mask.CloseMask();
            }
        }

        static void Set(object target, string field, object value)
        {
            // If no private instance field has this name, GetField returns null and the call
            // throws, so a misspelt field fails the test.
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }
    }
}
