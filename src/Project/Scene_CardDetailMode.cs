/*
 * Names the four stages of the card detail view (closed, enlarging, shown enlarged and shrinking)
 * as a private enum of the partial Scene class.
 */
using UnityEngine;
using Ionic.Zip;

namespace Project
{
    public partial class Scene
    {
        //.........................................................
        /// <summary>
        /// カード詳細ビュー
        /// </summary>
        private enum CardDetailMode
        {
            NONE,               // カード詳細を開いていない
            MAGNIFICATION,      // 拡大中
            DETAIL,             // 拡大表示状態
            REDUCTION,          // 縮小中
        }
    }
}
