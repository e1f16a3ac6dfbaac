#!/usr/bin/env python3
"""Stand-in for the promo server www.promo-server.example: serves the files beside it by the URL's path,
whatever host the request names, so that it answers as an HTTP proxy on 127.0.0.1.
Usage: python3 serve.py [PORT]   (8080 by default), then run the game with http_proxy=http://127.0.0.1:PORT"""
import functools, http.server, os, sys, urllib.parse


class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        return super().translate_path(urllib.parse.urlsplit(path).path)


port = int(sys.argv[1]) if len(sys.argv) > 1 else 8080
here = os.path.dirname(os.path.abspath(__file__))
http.server.ThreadingHTTPServer(("127.0.0.1", port), functools.partial(Handler, directory=here)).serve_forever()
