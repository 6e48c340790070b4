/*
 * Builds the gameplay windows and routes gameplay events to them. Initialize instantiates each
 * window prefab under the UI frame, registers it under the prefab's name and keeps the
 * action-phase window. It then subscribes four handlers on the gameplay dispatcher, and OnDestroy
 * removes the same four. Open and close events must carry a registered prefab name.
 */
using System.Collections.Generic;
using deVoid.UIFramework;
using UnityEngine;

namespace QuavoVan.SolePvpGameplay
{
    public class PvpGameplayUIManager : MonoBehaviour
    {
        [SerializeField]
        private UIFrame uiFrame;

        [SerializeField]
        private List<GameObject> windowPrefabs = new List<GameObject>();

        /// <summary>
        /// Set only if one prefab has an ActionPhaseWindow; the alive-count and kill-log events use
        /// it.
        /// </summary>
        private ActionPhaseWindow actionPhaseWindow;

        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
            foreach (var windowPrefab in windowPrefabs)
            {
                var window = Instantiate(windowPrefab, uiFrame.transform);
                // Copies from Instantiate get "(Clone)" added to their names, so the key comes
                // from the prefab.
                uiFrame.RegisterScreen(windowPrefab.name, window.GetComponent<IWindowController>(), window.transform);
                if (window.TryGetComponent(out ActionPhaseWindow phaseWindow))
                {
                    actionPhaseWindow = phaseWindow;
                }
            }

            var dispatcher = PvpGameplayEventManager.pvpGameplayEventDispatcher;
            dispatcher.RegisterListener(PvpGameplayEventID.OpenWindow, OnOpenWindow);
            dispatcher.RegisterListener(PvpGameplayEventID.CloseWindow, OnCloseWindow);
            dispatcher.RegisterListener(PvpGameplayEventID.UIPetoAliveCountUpdate, OnPetoAliveCountUpdate);
            dispatcher.RegisterListener(PvpGameplayEventID.UIShowKillLog, OnShowKillLog);
            // Set last, once the windows are registered and the listeners are in place.
            IsInitialized = true;
        }

        private void OnDestroy()
        {
            var dispatcher = PvpGameplayEventManager.pvpGameplayEventDispatcher;
            // Fresh method-group delegates still match the registered ones, since delegates to the
            // same method and target compare equal.
            dispatcher.RemoveListener(PvpGameplayEventID.OpenWindow, OnOpenWindow);
            dispatcher.RemoveListener(PvpGameplayEventID.CloseWindow, OnCloseWindow);
            dispatcher.RemoveListener(PvpGameplayEventID.UIPetoAliveCountUpdate, OnPetoAliveCountUpdate);
            dispatcher.RemoveListener(PvpGameplayEventID.UIShowKillLog, OnShowKillLog);
        }

        private void OnOpenWindow(object obj)
        {
            var data = (OpenWindowEventData)obj;
            Debug.Log($"[UI] open {data.windowName}");
            uiFrame.OpenWindow(data.windowName, data.properties);
        }

        private void OnCloseWindow(object obj)
        {
            uiFrame.CloseWindow(((CloseWindowEventData)obj).windowName);
        }

        private void OnPetoAliveCountUpdate(object obj)
        {
            Debug.Log($"[UI] heroes alive: {obj}");
            // The payload must be a boxed int; the unbox cast throws on any other type.
            actionPhaseWindow.SetPetoAlive((int)obj);
        }

        private void OnShowKillLog(object obj)
        {
            var data = (ShowKillLogData)obj;
            Debug.Log($"[UI] {data.suspectUserName} ({data.heroSuspectId}) killed {data.victimUserName} ({data.heroVictimId})");
            actionPhaseWindow.ShowKillLog(data);
        }
    }
}
