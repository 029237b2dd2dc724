// Stand-in for the BTAI behaviour-tree library (not the library itself): a small working tree with
// just the nodes that BossBehaviourTree builds, written from its calls.
using System;
using System.Collections.Generic;

namespace BTAI
{
    public enum BTState { Failure, Success, Continue }

    public static class BT
    {
        public static Root Root() => new Root();
        public static Condition If(Func<bool> condition) => new Condition(condition);
        public static Wait Wait(float seconds) => new Wait(seconds);
        public static Selector Selector(bool shuffle = false) => new Selector(shuffle);
        public static Call Call(Action action) => new Call(action);
    }

    public abstract class BTNode
    {
        bool running;

        /// <summary>A node starts afresh on the first tick after it ended.</summary>
        public BTState Tick()
        {
            if (!running) Begin();
            var state = Run();
            running = state == BTState.Continue;
            return state;
        }

        protected virtual void Begin() { }
        protected abstract BTState Run();
    }

    public abstract class Branch : BTNode
    {
        protected readonly List<BTNode> children = new List<BTNode>();
        protected int index;

        public Branch OpenBranch(params BTNode[] nodes)
        {
            children.AddRange(nodes);
            return this;
        }

        protected override void Begin() => index = 0;

        /// <summary>Ticks the children in turn while each ends in pass; else returns the first other state.</summary>
        protected BTState Each(BTState pass)
        {
            for (; index < children.Count; index++)
            {
                var state = children[index].Tick();
                if (state != pass) return state;
            }
            return pass;
        }
    }

    /// <summary>Runs its children one after another, one each tick while it runs, round and round.</summary>
    public class Root : Branch
    {
        protected override BTState Run()
        {
            if (children.Count > 0 && children[index].Tick() != BTState.Continue) index = (index + 1) % children.Count;
            return BTState.Continue;
        }
    }

    /// <summary>Checks its condition when it starts; if it holds, runs its children in sequence.</summary>
    public class Condition : Branch
    {
        readonly Func<bool> condition;
        bool holds;

        public Condition(Func<bool> condition) => this.condition = condition;

        protected override void Begin()
        {
            base.Begin();
            holds = condition();
        }

        protected override BTState Run() => holds ? Each(BTState.Success) : BTState.Failure;
    }

    /// <summary>Tries its children in order, shuffled each time it starts if asked, until one succeeds.</summary>
    public class Selector : Branch
    {
        readonly bool shuffle;

        public Selector(bool shuffle) => this.shuffle = shuffle;

        protected override void Begin()
        {
            base.Begin();
            for (int i = children.Count - 1; shuffle && i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                (children[i], children[j]) = (children[j], children[i]);
            }
        }

        protected override BTState Run() => Each(BTState.Failure);
    }

    public class Wait : BTNode
    {
        readonly float seconds;
        float start;

        public Wait(float seconds) => this.seconds = seconds;

        protected override void Begin() => start = UnityEngine.Time.time;
        protected override BTState Run() => UnityEngine.Time.time - start >= seconds - 1e-4f ? BTState.Success : BTState.Continue;
    }

    public class Call : BTNode
    {
        readonly Action action;

        public Call(Action action) => this.action = action;

        protected override BTState Run()
        {
            action();
            return BTState.Success;
        }
    }
}
