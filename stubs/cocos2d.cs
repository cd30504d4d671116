// Stand-in for cocos2d for XNA, the 2D engine: a headless scene graph with actions, a scheduler
// and targeted touches, and no drawing. Only the members that the game calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;

namespace cocos2d
{
    public delegate void SEL_CallFunc();
    public delegate void SEL_SCHEDULE(float dt);

    public enum CCTextAlignment { Center }

    public struct CCPoint
    {
        public float x, y;
        public CCPoint(float x, float y) { this.x = x; this.y = y; }
        public static CCPoint Zero { get { return new CCPoint(0, 0); } }
    }

    public struct CCSize
    {
        public float width, height;
        public CCSize(float width, float height) { this.width = width; this.height = height; }
    }

    public struct ccColor4B
    {
        public byte r, g, b, a;
        public ccColor4B(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class CCNode
    {
        public List<CCNode> children = new List<CCNode>();
        public CCNode parent;
        public CCPoint position, anchorPoint;
        public CCSize contentSize;
        public float scaleX = 1, scaleY = 1;
        public bool visible = true, isRunning;
        public int tag, zOrder;
        // A layer or scene scales about its anchor point but is placed by its position alone.
        protected bool isRelativeAnchorPoint = true;
        private List<CCFiniteTimeAction> actions = new List<CCFiniteTimeAction>();
        private List<KeyValuePair<SEL_SCHEDULE, float[]>> timers = new List<KeyValuePair<SEL_SCHEDULE, float[]>>();

        public float scale { get { return scaleX; } set { scaleX = scaleY = value; } }

        public void addChild(CCNode child) { addChild(child, 0); }

        public void addChild(CCNode child, int z)
        {
            child.parent = this;
            insert(child, z);
            if (isRunning) child.onEnter();
        }

        public void removeChild(CCNode child, bool cleanup)
        {
            if (child.isRunning) child.onExit();
            children.Remove(child);
            child.parent = null;
            if (cleanup) { child.actions.Clear(); child.timers.Clear(); }
        }

        public void reorderChild(CCNode child, int z)
        {
            children.Remove(child);
            insert(child, z);
        }

        /// <summary>After every child of the same or a lower z, so it is drawn above them.</summary>
        private void insert(CCNode child, int z)
        {
            child.zOrder = z;
            children.Insert(children.Count(c => c.zOrder <= z), child);
        }

        public virtual void onEnter()
        {
            isRunning = true;
            foreach (var child in children.ToArray()) child.onEnter();
        }

        public virtual void onExit()
        {
            foreach (var child in children.ToArray()) child.onExit();
            isRunning = false;
        }

        public void runAction(CCFiniteTimeAction action)
        {
            action.startWithTarget(this);
            actions.Add(action);
        }

        public void schedule(SEL_SCHEDULE selector, float interval)
        {
            timers.Add(new KeyValuePair<SEL_SCHEDULE, float[]>(selector, new[] { interval, 0f }));
        }

        internal void update(float dt)
        {
            foreach (var timer in timers.ToArray())
            {
                if ((timer.Value[1] += dt) >= timer.Value[0])
                {
                    timer.Key(timer.Value[1]);
                    timer.Value[1] = 0;
                }
            }
            foreach (var action in actions.ToArray())
            {
                if (action.step(dt)) actions.Remove(action);
            }
        }

        private CCPoint anchorInPoints { get { return new CCPoint(anchorPoint.x * contentSize.width, anchorPoint.y * contentSize.height); } }

        public CCPoint convertToWorldSpace(CCPoint point)
        {
            var a = anchorInPoints;
            var offset = isRelativeAnchorPoint ? CCPoint.Zero : a;
            var p = new CCPoint(position.x + offset.x + (point.x - a.x) * scaleX, position.y + offset.y + (point.y - a.y) * scaleY);
            return parent == null ? p : parent.convertToWorldSpace(p);
        }

        public CCPoint convertToNodeSpace(CCPoint point)
        {
            var p = parent == null ? point : parent.convertToNodeSpace(point);
            var a = anchorInPoints;
            var offset = isRelativeAnchorPoint ? CCPoint.Zero : a;
            return new CCPoint((p.x - position.x - offset.x) / scaleX + a.x, (p.y - position.y - offset.y) / scaleY + a.y);
        }

        internal virtual string describe() { return ""; }
    }

    public class CCScene : CCNode
    {
        public static CCScene node()
        {
            return new CCScene { isRelativeAnchorPoint = false, anchorPoint = new CCPoint(0.5f, 0.5f), contentSize = CCDirector.sharedDirector().getWinSize() };
        }
    }

    public class CCLayer : CCNode
    {
        /// <summary>
        /// A layer with this set still gets no touches in this stub, while cocos2d registers it at
        /// onEnter and calls ccTouchesBegan.
        /// </summary>
        public bool m_bIsTouchEnabled;

        public virtual bool init()
        {
            isRelativeAnchorPoint = false;
            anchorPoint = new CCPoint(0.5f, 0.5f);
            contentSize = CCDirector.sharedDirector().getWinSize();
            return true;
        }

        public static CCLayer node()
        {
            var layer = new CCLayer();
            return layer.init() ? layer : null;
        }

        public virtual void ccTouchesBegan(List<CCTouch> touches, CCEvent event_) { }
    }

    public class CCLayerColor : CCLayer
    {
        public static CCLayerColor layerWithColor(ccColor4B color)
        {
            // The colour is ignored here and nothing is drawn, while cocos2d's layer fills its
            // area with that colour.
            var layer = new CCLayerColor();
            layer.init();
            return layer;
        }
    }

    public class CCSprite : CCNode
    {
        private string file;

        /// <summary>Takes the image Content/name.png; contentSize is the PNG's width and height.</summary>
        public bool initWithFile(string name)
        {
            using (var reader = new BinaryReader(File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Content", name + ".png"))))
            {
                var header = reader.ReadBytes(24);
                contentSize = new CCSize(header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19],
                    header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23]);
            }
            file = name;
            anchorPoint = new CCPoint(0.5f, 0.5f);
            return true;
        }

        public static CCSprite spriteWithFile(string name)
        {
            var sprite = new CCSprite();
            sprite.initWithFile(name);
            return sprite;
        }

        internal override string describe() { return " " + file; }
    }

    public class CCLabelTTF : CCNode
    {
        private string text;

        public static CCLabelTTF labelWithString(string label, CCSize dimensions, CCTextAlignment alignment, string fontName, float fontSize, Color color)
        {
            // Font, size, colour and alignment are ignored in this stub, and only the text is
            // kept, while cocos2d renders the text with them.
            return new CCLabelTTF { text = label, contentSize = dimensions, anchorPoint = new CCPoint(0.5f, 0.5f) };
        }

        public void setString(string label) { text = label; }

        public string getString() { return text; }

        internal override string describe() { return " \"" + text + "\""; }
    }

    public abstract class CCFiniteTimeAction
    {
        public float duration;
        protected float elapsed;
        protected CCNode target;

        public virtual void startWithTarget(CCNode node)
        {
            target = node;
            elapsed = 0;
        }

        /// <summary>Runs dt seconds of the action; true when it is done.</summary>
        public virtual bool step(float dt)
        {
            elapsed += dt;
            update(duration > 0 ? Math.Min(1, elapsed / duration) : 1);
            return elapsed >= duration;
        }

        public virtual void update(float time) { }
    }

    public class CCDelayTime : CCFiniteTimeAction
    {
        public static CCDelayTime actionWithDuration(float d) { return new CCDelayTime { duration = d }; }
    }

    public class CCCallFunc : CCFiniteTimeAction
    {
        private SEL_CallFunc selector;

        public static CCCallFunc actionWithTarget(CCNode target, SEL_CallFunc selector) { return new CCCallFunc { selector = selector }; }

        public override void update(float time) { selector(); }
    }

    public class CCSequence : CCFiniteTimeAction
    {
        private CCFiniteTimeAction[] list;
        private int current;

        public static CCSequence actions(params CCFiniteTimeAction[] list)
        {
            return new CCSequence { list = list, duration = list.Sum(a => a.duration) };
        }

        public override void startWithTarget(CCNode node)
        {
            base.startWithTarget(node);
            current = 0;
            list[0].startWithTarget(node);
        }

        public override bool step(float dt)
        {
            while (list[current].step(dt))
            {
                dt = 0;
                if (++current == list.Length) return true;
                list[current].startWithTarget(target);
            }
            return false;
        }
    }

    public class CCMoveTo : CCFiniteTimeAction
    {
        private CCPoint start, end;

        public static CCMoveTo actionWithDuration(float d, CCPoint position) { return new CCMoveTo { duration = d, end = position }; }

        public override void startWithTarget(CCNode node)
        {
            base.startWithTarget(node);
            start = node.position;
        }

        public override void update(float time)
        {
            target.position = new CCPoint(start.x + (end.x - start.x) * time, start.y + (end.y - start.y) * time);
        }
    }

    public class CCJumpBy : CCFiniteTimeAction
    {
        private CCPoint start, delta;
        private float height;
        private int jumps;

        public static CCJumpBy actionWithDuration(float d, CCPoint position, float height, int jumps)
        {
            return new CCJumpBy { duration = d, delta = position, height = height, jumps = jumps };
        }

        public override void startWithTarget(CCNode node)
        {
            base.startWithTarget(node);
            start = node.position;
        }

        public override void update(float time)
        {
            var frac = time * jumps % 1;
            target.position = new CCPoint(start.x + delta.x * time, start.y + delta.y * time + height * 4 * frac * (1 - frac));
        }
    }

    public class CCBlink : CCFiniteTimeAction
    {
        private int blinks;

        public static CCBlink actionWithDuration(float d, int blinks) { return new CCBlink { duration = d, blinks = blinks }; }

        public override void update(float time)
        {
            var slice = 1f / blinks;
            target.visible = time >= 1 || time % slice > slice / 2;
        }
    }

    public class CCTouch
    {
        private CCPoint point;
        public CCTouch(float x, float y) { point = new CCPoint(x, y); }
        /// <summary>The point in the screen's view, whose y axis runs downward.</summary>
        public CCPoint locationInView() { return point; }
    }

    public class CCEvent { }

    public interface ICCTargetedTouchDelegate
    {
        bool ccTouchBegan(CCTouch touch, CCEvent event_);
        void ccTouchEnded(CCTouch touch, CCEvent event_);
    }

    public class CCTouchDispatcher
    {
        private static readonly CCTouchDispatcher instance = new CCTouchDispatcher();
        private List<KeyValuePair<ICCTargetedTouchDelegate, int>> handlers = new List<KeyValuePair<ICCTargetedTouchDelegate, int>>();

        public static CCTouchDispatcher sharedDispatcher() { return instance; }

        /// <summary>Lower priorities are asked first; every delegate here swallows the touch it claims.</summary>
        public void addTargetedDelegate(ICCTargetedTouchDelegate d, int priority, bool swallowsTouches)
        {
            // The swallowsTouches argument is ignored here. In cocos2d, a delegate added with
            // false lets the touch go on to the others.
            handlers.Insert(handlers.Count(h => h.Value <= priority), new KeyValuePair<ICCTargetedTouchDelegate, int>(d, priority));
        }

        public void removeDelegate(ICCTargetedTouchDelegate d) { handlers.RemoveAll(h => h.Key == d); }

        /// <summary>A touch pressed and released at one point: the first delegate that claims it gets its end.</summary>
        public void touch(CCTouch touch)
        {
            var e = new CCEvent();
            foreach (var h in handlers.ToArray())
            {
                if (handlers.Contains(h) && h.Key.ccTouchBegan(touch, e))
                {
                    h.Key.ccTouchEnded(touch, e);
                    return;
                }
            }
        }
    }

    public class CCDirector
    {
        private static readonly CCDirector instance = new CCDirector();
        private CCScene nextScene;
        public CCScene runningScene;

        public static CCDirector sharedDirector() { return instance; }

        /// <summary>The phone's screen: 480x800.</summary>
        public CCSize getWinSize() { return new CCSize(480, 800); }

        public void runWithScene(CCScene scene) { replaceScene(scene); }

        /// <summary>Takes effect at the next frame.</summary>
        public void replaceScene(CCScene scene) { nextScene = scene; }

        public CCPoint convertToGL(CCPoint point) { return new CCPoint(point.x, getWinSize().height - point.y); }

        /// <summary>One frame: a scene change, then the timers and actions of the running scene's nodes.</summary>
        public void mainLoop(float dt)
        {
            if (nextScene != null)
            {
                if (runningScene != null) runningScene.onExit();
                runningScene = nextScene;
                nextScene = null;
                runningScene.onEnter();
            }
            var nodes = new List<CCNode>();
            collect(runningScene, nodes);
            foreach (var node in nodes)
            {
                if (node.isRunning) node.update(dt);
            }
        }

        private static void collect(CCNode node, List<CCNode> nodes)
        {
            if (node == null) return;
            nodes.Add(node);
            foreach (var child in node.children) collect(child, nodes);
        }
    }
}
