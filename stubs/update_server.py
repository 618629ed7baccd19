#!/usr/bin/env python3
"""Stand-in for the update web server: serves the files under FOLDER on 127.0.0.1:PORT,
also when used as an HTTP proxy (the request line then holds the whole URL: its path is served).
Usage: update_server.py FOLDER PORT"""
import functools
import http.server
import sys
import urllib.parse


class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        return super().translate_path(urllib.parse.urlsplit(path).path)


handler = functools.partial(Handler, directory=sys.argv[1])
http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[2])), handler).serve_forever()
